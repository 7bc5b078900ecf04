// Stand-in for the VAIO Care toolkit's ApplicationService: resolves a type from a MEF container over the toolkit's own parts.
using System.ComponentModel.Composition.Hosting;

namespace VAIOCareToolkit.App.AppCore
{
    public static class ApplicationService
    {
        private static readonly CompositionContainer Container =
            new CompositionContainer(new AssemblyCatalog(typeof(ApplicationService).Assembly));

        public static T GetInstanceOf<T>()
        {
            return Container.GetExportedValue<T>();
        }
    }
}
