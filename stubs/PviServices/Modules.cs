// STAND-IN: the controller communication SDK: software modules on a CPU and their download (see Simulation.cs).
// A download of an existing module file and reports its progress in steps of 20 %, 20 ms apart; it can be cancelled.
using System.Collections.Generic;
using System.IO;

namespace VALVINOR.AN.PviServices
{
    public class Module : Base
    {
        private readonly Cpu _cpu;
        private bool _cancelled;

        /// <summary>The module joins the CPU's Modules.</summary>
        public Module(Cpu cpu, string name) : base(cpu.Service, name)
        {
            _cpu = cpu;
            cpu.Modules.Add(this);
        }

        public string FileName { get; set; }

        /// <summary>True once a download of the module has finished: it is then in the CPU's table of contents.</summary>
        internal bool IsDownloaded { get; private set; }

        public event PviEventHandler Downloaded;

        public event PviEventHandler Cancelled;

        public event ModuleEventHandler DownloadProgress;

        public new event PviEventHandler Error;

        protected override string Address
        {
            get { return _cpu.Name + "/" + Name; }
        }

        /// <summary>Downloads the module file to the CPU; once it has finished, the module is in the CPU's table of contents.</summary>
        public void Download(MemoryType memoryType, InstallMode installMode, string path)
        {
            FileName = path;
            _cancelled = false;
            if (!File.Exists(path))
            {
                Simulation.Post(Service, () => Downloaded?.Invoke(this, Raise(Simulation.FileNotFound, Action.Download)));
                return;
            }
            Step(0);
        }

        /// <summary>Downloads the module file (FileName) to the memory; a missing file raises Error.</summary>
        public void Download(MemoryType memoryType, InstallOption installOption = InstallOption.Consistent)
        {
            _cancelled = false;
            if (!File.Exists(FileName))
            {
                Simulation.Post(Service, () => Error?.Invoke(this, Raise(Simulation.FileNotFound, Action.Download)));
                return;
            }
            Step(0);
        }

        private void Step(int percentage)
        {
            Simulation.PostAfter(Service, 20, () =>
            {
                if (_cancelled) return;
                DownloadProgress?.Invoke(this, new ModuleEventArgs(Name, Address, 0, Language, Action.Download, percentage));
                if (percentage < 100)
                {
                    Step(percentage + 20);
                    return;
                }
                IsDownloaded = true;
                Downloaded?.Invoke(this, Raise(0, Action.Download));
            });
        }

        /// <summary>Stops a running download; Cancelled follows.</summary>
        public void Cancel()
        {
            _cancelled = true;
            Simulation.Post(Service, () => Cancelled?.Invoke(this, Raise(0, Action.Cancel)));
        }
    }

    /// <summary>The modules on a CPU, by name.</summary>
    public class ModuleCollection
    {
        private readonly Dictionary<string, Module> _modules = new Dictionary<string, Module>();

        /// <summary>The module of that name, or null.</summary>
        public Module this[string name]
        {
            get { Module module; lock (_modules) return _modules.TryGetValue(name, out module) ? module : null; }
        }

        public bool Contains(string name)
        {
            lock (_modules) return _modules.ContainsKey(name);
        }

        /// <summary>The names of the modules on the CPU.</summary>
        public List<string> Names
        {
            get { lock (_modules) return new List<string>(_modules.Keys); }
        }

        public event PviEventHandler Uploaded;

        /// <summary>Reads the CPU's module list again; Uploaded follows.</summary>
        public void Upload()
        {
            Uploaded?.Invoke(this, new PviEventArgs("Modules", "", 0, "", Action.Read));
        }

        internal void Add(Module module)
        {
            lock (_modules) _modules[module.Name] = module;
        }
    }
}
