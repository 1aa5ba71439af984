namespace Melvitia.Threading
{
  /// <summary>
  /// Takes letters from other threads.
  /// </summary>
  public interface ILetterConsumer
  {
    void ConsumeLetter(Letter letter);
  }
}
