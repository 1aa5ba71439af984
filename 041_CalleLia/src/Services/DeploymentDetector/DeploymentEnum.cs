/*
 * Deployment kinds; Undef is 0 and therefore the default value.
 */
namespace CalleLia.Services.DeploymentDetector
{
    public enum DeploymentEnum
    {
        Undef,
        IsProduction
    }
}
