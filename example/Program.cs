// Does the host's part, as VAIO Care would: loads the plug-in by MEF, then asks its ToastManager for a toast.
// Usage: NotificationHost.exe <notification> [action] [problemId ...]
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using NotificationPL;
using NotificationPL.Toast;
using VAIOCareToolkit.APIs.Notification;
using VAIOCareToolkit.Plugins;

namespace NotificationHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // An AssemblyCatalog over the plug-in would load its WPF types, which Mono can't: compose the exported part alone.
            using (CompositionContainer container = new CompositionContainer(new TypeCatalog(typeof(NotificationPlugin))))
            {
                foreach (IModuleInit module in container.GetExportedValues<IModuleInit>())
                {
                    module.Initialize();
                    module.ConfigureLocalization();
                    Console.WriteLine("{0} initialized: {1}", module.GetType().Name, module.IsInitialized);
                }
            }

            // With no notification, nothing is queued and no toast program is started.
            if (args.Length == 0)
            {
                return;
            }

            // A missing action becomes empty, and ConvertAction keeps an empty action empty.
            string action = args.Length > 1 ? args[1] : String.Empty;
            ToastManager toastManager = new ToastManager();
            // Only the first problem ID affects the action: "Disk hwhelp P1 P2" gives
            // "-hwhelp;P1".
            if (args.Length > 2)
            {
                toastManager.DisplayToast(args[0], action, args.Skip(2).Select(id => new NotificationItemState { ProblemId = id }).ToList());
            }
            else
            {
                toastManager.DisplayToast(args[0], action);
            }
        }
    }
}
