/*
 * Six alarm actions: none, recording on, and mute or recording off, each from keyboard or
 * computer.
 */
namespace Melvitia.RecordCodecs {
    public enum AlarmActionsMultilogger {
        None,
        RecOn,
        MuteFromKeyboard, 
        MuteFromComputer,
        RecOffFromKeyboard,
        RecOffFromComputer
    }
}
