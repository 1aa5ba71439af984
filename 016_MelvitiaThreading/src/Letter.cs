namespace Melvitia.Threading
{
  /// <summary>
  /// Message handed from one thread to another through ILetterConsumer.ConsumeLetter;
  /// derived letters carry the content.
  /// </summary>
  public abstract class Letter
  {
  }
}
