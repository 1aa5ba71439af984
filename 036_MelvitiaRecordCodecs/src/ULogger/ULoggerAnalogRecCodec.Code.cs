/*
 * Lists seven alarm action codes, implicitly numbered 0 to 6 in declaration order, so reordering
 * them changes their numbers.
 */
namespace Melvitia.RecordCodecs.ULogger
{
   //  ---------------
   //  AlarmActions enum
   //  ---------------

   public enum AlarmActionsULogger
   {
      None,
      RecOn,
      MuteFromDevice,
      MuteFromComputer,
      RecOffFromDevice,
      RecOffFromComputer,
      RecOffFromFirmware
   }
}
