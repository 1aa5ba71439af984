/*
 * Declares RSLoggerHelper, an internal class with no members.
 */
namespace Melvitia.RecordCodecs.RSLogger
{
  class RSLoggerHelper
  {
  }
}
