/*
 * Exports the module to MEF as one shared IModuleInit part. Initializing it only sets the
 * initialized flag, and localization setup does nothing.
 */
using System.ComponentModel.Composition;
using VAIOCareToolkit.Plugins;

namespace NotificationPL
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IModuleInit))]
    public class NotificationPlugin : IModuleInit
    {
        public void Initialize()
        {
            IsInitialized = true;
        }

        public void ConfigureLocalization()
        {
            // not used
        }

        public bool IsInitialized
        {
            get;
            set;
        }
    }
}
