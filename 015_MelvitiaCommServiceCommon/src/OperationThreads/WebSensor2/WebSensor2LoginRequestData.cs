using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.WebSensor2
{
	/// <summary>
	/// Used to initiate the WebSensor2 login operation via COM-Service.
	/// </summary>
	[DataContract]
	public class WebSensor2LoginRequestData : WebSensor2RequestData
	{
	}
}
