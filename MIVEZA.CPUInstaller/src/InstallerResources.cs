/*
 * Looks up localized text by key in one of three embedded resource tables, chosen by a
 * ResourceType value. Each table's ResourceManager is built on first use through its private
 * property and cached in a static field for later calls. GetString picks the manager by type and
 * asks it for the key; unmatched types yield an empty string.
 */
using System.Resources;
using System.Reflection;

namespace MIVEZA.CPUInstaller
{
  public static class InstallerResources
  {

    #region Private properties

    private static ResourceManager _infoTextsManager;

    private static ResourceManager _commandEventTextsManager;

    private static ResourceManager _canceledTextsManager;

    #endregion Private properties

    #region Private computed properties

    private static ResourceManager CanceledTextsManager
    {
      get
      {
        // The first access creates the manager and stores it, so later lookups reuse the same
        // instance instead of building a new one.
        return _canceledTextsManager ?? (_canceledTextsManager = GetResourceManager("MIVEZA.CPUInstaller.Resources.CanceledEventMessages"));
      }
    }

    private static ResourceManager InfoTextsManager
    {
      get
      {
        return _infoTextsManager ?? (_infoTextsManager = GetResourceManager("MIVEZA.CPUInstaller.Resources.InformationEventMessages"));
      }
    }

    private static ResourceManager CommandEventTextsManager
    {
      get
      {
        return _commandEventTextsManager
             ?? (_commandEventTextsManager = GetResourceManager("MIVEZA.CPUInstaller.Resources.CommandEventMessages"));
      }
    }

    #endregion Private computed properties

    #region Interface implementation

    public static string GetString(ResourceType type, string reasonString)
    {
      switch (type)
      {
        case ResourceType.CanceledEvent:
          return GetResourceString(CanceledTextsManager, reasonString);

        case ResourceType.InformationEvent:
          return GetResourceString(InfoTextsManager, reasonString);

        case ResourceType.CommandEvent:
          return GetResourceString(CommandEventTextsManager, reasonString);
      }

      // Only reached for a ResourceType value no case handles, such as an integer cast to the
      // enum.
      return "";
    }

    private static ResourceManager GetResourceManager(string resourcesFile)
    {
      // The base name is resolved against the assembly containing this code, so the resource
      // tables must be embedded there.
      return new ResourceManager(resourcesFile, Assembly.GetExecutingAssembly());
    }


    #endregion Interface implementation

    private static string GetResourceString(ResourceManager manager, string reasonString)
    {
      // ResourceManager.GetString returns null when the key is absent from the current culture and
      // its fallbacks.
      return manager.GetString(reasonString);
    }
  }
}
