namespace Melvitia.RecordCodecs {
    public class AlarmChannel : Channel {
    }
}
