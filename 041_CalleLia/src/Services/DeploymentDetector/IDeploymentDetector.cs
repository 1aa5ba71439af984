/*
 * Reports the deployment kind, the frontend address and whether it is production.
 */
namespace CalleLia.Services.DeploymentDetector
{
    public interface IDeploymentDetector
    {
        DeploymentEnum Deployment { get; }

        string FrontendAddress { get; }

        bool IsProduction { get; }
    }
}
