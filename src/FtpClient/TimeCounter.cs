/*
 * Stopwatch that also exposes its elapsed time as Milliseconds.
 */
using System.Diagnostics;
namespace Bralalor.Utility;

public class TimeCounter : Stopwatch
{
    public long Milliseconds => ElapsedMilliseconds;
}
