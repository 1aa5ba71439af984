/*
 * Lists alarm action codes; None, being implicitly zero, is the enum's default value.
 */
namespace Melvitia.RecordCodecs.Multilogger
{
   public enum AlarmActionsMultilogger
   {
      None,
      RecOn,
      MuteFromKeyboard,
      MuteFromComputer,
      RecOffFromKeyboard,
      RecOffFromComputer
   }
}
