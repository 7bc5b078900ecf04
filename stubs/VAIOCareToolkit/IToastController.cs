// Stand-in for the VAIO Care toolkit's toast controller contract: the host hands an implementation to NotificationControl.
namespace VAIOCareToolkit.ModuleEnvironmentController
{
    public interface IToastController
    {
        void StopToastAnimation();

        void RestartToastAnimation();
    }
}
