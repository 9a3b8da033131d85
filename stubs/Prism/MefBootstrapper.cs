// Stand-in for Prism's MefBootstrapper (Prism.Mef, not served): fills the catalog, makes a real
// MEF container over it, then creates and initializes the shell.
using System.ComponentModel.Composition.Hosting;
using System.Windows;

namespace Prism.Mef
{
    public abstract class MefBootstrapper
    {
        protected AggregateCatalog AggregateCatalog { get; private set; }
        protected CompositionContainer Container { get; private set; }
        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();
            Container = CreateContainer();
            Shell = CreateShell();
            if (Shell != null)
                InitializeShell();
        }

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        protected virtual CompositionContainer CreateContainer()
        {
            return new CompositionContainer(AggregateCatalog);
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }
    }
}
