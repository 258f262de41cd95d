/*
 * Returns Task.Delay for the given number of milliseconds.
 */
using System.Threading.Tasks;

namespace SoldaTo
{
    class TaskUtils
    {
        public static Task Delay(int milliseconds)
        {
            return Task.Delay(milliseconds);
        }
    }
}
