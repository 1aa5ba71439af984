/*
 * Holds the detected deployment and the frontend address, which only subclasses can set.
 * IsProduction is recomputed from Deployment on every read.
 */
namespace CalleLia.Services.DeploymentDetector
{
    public class DeploymentDetectorBase : IDeploymentDetector
    {
        public DeploymentEnum Deployment { get; protected set; }

        public string FrontendAddress { get; protected set; }

        public bool IsProduction => (Deployment == DeploymentEnum.IsProduction);
    }
}
