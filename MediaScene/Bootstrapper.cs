/*
 * A Prism MEF bootstrapper that builds its catalog from this assembly and from the assembly
 * holding Lite.MainWindow. It resolves that window as the shell, makes it the application's main
 * window and then raises Initialized so App can show it.
 */
#region Using Directives

using System;
using System.Windows;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Prism.Mef;
using System.ComponentModel.Composition.Primitives;

#endregion

namespace MediaScene
{
    public class Bootstrapper : MefBootstrapper
    {
        public event EventHandler Initialized;

        protected virtual void OnInitialized()
        {
            var handler = Initialized;
            if (handler != null) handler(this, new EventArgs());
        }

        protected override DependencyObject CreateShell()
        {
            return Container.GetExportedValue<Lite.MainWindow>();
        }

        protected override void InitializeShell()
        {
            base.InitializeShell();
            // MainWindow is set before Initialized fires, so handlers can reach the shell through
            // Application.Current.MainWindow.
            Application.Current.MainWindow = (Lite.MainWindow)Shell;
            OnInitialized();

        }

        protected override CompositionContainer CreateContainer()
        {
            var container = base.CreateContainer();
            // Registers the container as an export of itself so that parts can import the
            // CompositionContainer.
            AttributedModelServices.ComposeExportedValue(container, container);
            return container;
        }

        protected override void ConfigureAggregateCatalog()
        {
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Lite.MainWindow).Assembly));
        }
    }
}
