/*
 * Declares the interfaces through which form components and services are exposed to COM and .NET
 * callers: a browse text box, combo box configuration and its items, undoable commands and the
 * stack that holds them, a go-to-line dialog, user messages, input parsing and tree view cell
 * editing. Fixed GUIDs and DispIds give COM clients stable identities for each interface and
 * member. IMultiCommand extends ICommand, so a group of commands can be pushed onto an
 * ICommandStack as one undo step. The command stack reports its Modified state to COM sinks
 * through the ICommandStackEvents dispatch interface.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.Forms
{
#pragma warning disable 1591
    /// <summary>
    /// The GUID is the interface identity COM clients bind to, so changing it breaks clients built
    /// against the current value.
    /// </summary>
    [GuidAttribute( "7AC61672-2138-4269-81D1-F1B7AEA65678" )]
    public interface IBrowseTextBox
    {
        void Init( IntPtr pWindowHandle, int pMessage );

        [DispId( 501 )]
        String Text { get; set; }

        [DispId( 502 )]
        bool AllowSpace { get; set; }
    }

    [GuidAttribute( "51CACF1B-5699-4d28-BF17-4B7B4D662394" )]
    public interface IComboBoxCfg
    {
        [DispId( 501 )]
        bool CanEdit { get; set; }

        [DispId( 502 )]
        bool DynamicItems { get; set; }

        [DispId( 507 )]
        int ItemCount { get; }

        /// <summary>
        /// IndexerName makes the indexer's underlying property ItemIf instead of the default Item,
        /// which is the name COM and other languages see.
        /// </summary>
        [DispId( 508 )]
        [System.Runtime.CompilerServices.IndexerName( "ItemIf" )]
        IComboBoxItem this[ int pIndex ] { get; }
    }

    [GuidAttribute( "A465BCFF-AA34-4d68-BF71-EBB094EF4838" )]
    public interface IComboBoxItem
    {
        [DispId( 501 )]
        String ID { get; set; }

        [DispId( 502 )]
        String Name { get; set; }
    }

    [GuidAttribute( "53A98F72-27C3-465f-B800-2FD3268909A1" )]
    [ComVisibleAttribute( true )]
    public interface ICommand
    {
        bool Undo();

        bool Redo();
    }

    [GuidAttribute( "A1A28B2C-9736-4960-968E-8CCC17F380AC" )]
    public interface ICommandStack
    {
        [DispId( 1 )]
        int Capacity { get; }

        [DispId( 2 )]
        int Count { get; }

        [DispId( 3 )]
        bool CanUndo { get; }

        [DispId( 4 )]
        bool CanRedo { get; }

        bool Undo();

        bool Redo();

        void Clear();

        /// <summary>
        /// DispIds need only be unique within the interface, so 9 before 8 and the gaps for Undo,
        /// Redo and Clear are allowed.
        /// </summary>
        [DispId( 9 )]
        bool Overflow { get; }

        [DispId( 8 )]
        int Position { get; }

        [DispId( 10 )]
        bool Modified { get; set; }

        void NotifySaved();

        void Push( ICommand pCommand );

        ICommand Pop();
    }

    /// <summary>
    /// As an IDispatch interface, event sinks receive ModifiedChanged by its DispId 501, so that
    /// number must stay fixed for existing sinks.
    /// </summary>
    [GuidAttribute( "5B5598E3-5ED9-41b0-9920-0766FC3E65F9" )]
    [InterfaceTypeAttribute( ComInterfaceType.InterfaceIsIDispatch )]
    public interface ICommandStackEvents
    {
        [DispId( 501 )]
        void ModifiedChanged( System.Object pSender, EventArgs pE );
    }

    [GuidAttribute( "16331C8A-90C5-4c61-AEE8-2C014D0C0D7B" )]
    public interface IGotoDialog
    {
        void Show();

        [DispId( 501 )]
        int LineNumber { get; set; }
    }

    [GuidAttribute( "E2DCDECA-ABD3-4b9d-95C2-DE92A9BFBA1C" )]
    public interface IMessages
    {
        void Info( String pText );
        void FileSaveError( String pPath );
        void CreateInstanceError( String pClassName, String pUuid );
        void InstallError( String pPath );
        void Error( String pText );
        void ErrorUser32( String pText, IntPtr pOwnerHandle );
        bool Warning( String pText );
        bool Question( String pText );
        void PermissionDeniedError( Permission pPermission );
        void ReservedNameError( String pName );
        void DebugActionError( String pModuleName, DebugAction pAction );
        void ValueOutOfRangeError( int pLowerLimit, int pUpperLimit );
        void ConnectApplicationEventsError();
        void FileRenameError( String pPath );
        void WarmRestartResultingInfo( String additionalInfo );
    }

    /// <summary>
    /// Inheriting Undo and Redo lets a grouped command stand anywhere a single ICommand is
    /// expected.
    /// </summary>
    [GuidAttribute( "AA85F037-CA73-49d6-BD12-BBA42970679F" )]
    public interface IMultiCommand : ICommand
    {
        void Add( ICommand pCommand );

        void Clear();

        [DispId( 503 )]
        int Count { get; }
    }

    /// <summary>
    /// ComVisible(false) keeps this interface out of COM, so its DispId attributes only matter if
    /// that setting changes.
    /// </summary>
    [ComVisibleAttribute( false )]
    public interface IParseable
    {
        bool Parse();

        [DispId( 502 )]
        String Message { get; set; }

        [DispId( 503 )]
        String MessageTitle { get; set; }
    }

    [ComVisibleAttribute( false )]
    public interface ITreeViewCell
    {
        [DispId( 501 )]
        String Text { get; set; }

        void Copy();

        void Cut();

        void Paste();

        ContextMenu GetContextMenu();

        /// <summary>
        /// Write-only, so callers can set the alignment but cannot read it back through this
        /// interface.
        /// </summary>
        [DispId( 521 )]
        HorizontalAlignment TextAlign { set; }

        void SelectAll();

        void Select( int pStart, int pLength );

        void DeleteSelection();

        [DispId( 526 )]
        int SelectionLength { get; }
    }
#pragma warning restore 1591
}
