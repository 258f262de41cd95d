/*
 * Wraps Task.Delay, returning a task that finishes after the given milliseconds.
 */
using System.Threading.Tasks;

namespace Bled112Transport
{
	class TaskUtils
	{
		public static Task Delay(int milliseconds)
		{
			return Task.Delay (milliseconds);
		}
	}
}
