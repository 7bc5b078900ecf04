// Stand-in for the VAIO Care toolkit's plug-in contract: the host loads each plug-in by MEF as an IModuleInit.
namespace VAIOCareToolkit.Plugins
{
    public interface IModuleInit
    {
        void Initialize();

        void ConfigureLocalization();

        bool IsInitialized { get; }
    }
}
