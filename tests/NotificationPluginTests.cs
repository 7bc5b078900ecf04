/*
 * Composes only the NotificationPlugin type by MEF, as the host does, then checks that exactly one
 * IModuleInit export comes out and that it reports itself initialized after Initialize and
 * ConfigureLocalization.
 */
using System.ComponentModel.Composition.Hosting;
using NotificationPL;
using VAIOCareToolkit.Plugins;
using Xunit;

namespace NotificationPL.Tests
{
    public class NotificationPluginTests
    {
        [Fact]
        public void TheHostLoadsAndInitializesThePlugin()
        {
            using (CompositionContainer container = new CompositionContainer(new TypeCatalog(typeof(NotificationPlugin))))
            {
                IModuleInit module = Assert.Single(container.GetExportedValues<IModuleInit>());
                module.Initialize();
                module.ConfigureLocalization();
                Assert.True(module.IsInitialized);
            }
        }
    }
}
