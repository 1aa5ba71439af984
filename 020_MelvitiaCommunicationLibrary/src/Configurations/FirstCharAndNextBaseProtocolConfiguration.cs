namespace Melvitia.CommunicationLibrary.Configurations
{
}
