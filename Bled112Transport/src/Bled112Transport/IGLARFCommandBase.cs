/*
 * Holds the three header fields shared by every command and reply (source node, destination node
 * and command type), whose bytes sit at indexes 0, 1 and 2 of each frame, giving HeaderLength 3.
 */
namespace Bled112Transport
{
	public abstract class IGLARFCommandBase
	{
		public const int HeaderLength = 3;
		public const int CommandTypeByteIndex = 2;

		public IGLARFNode Source { get; protected set; }
		public IGLARFNode Destination { get; protected set; }
		public IGLARFCommandType Command { get; protected set; }

		public IGLARFCommandBase() { }
		public IGLARFCommandBase(IGLARFNode source, IGLARFNode destination, IGLARFCommandType command)
		{
			this.Source = source;
			this.Destination = destination;
			this.Command = command;
		}
	}
}
