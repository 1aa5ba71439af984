/*
 * The commands that operation threads wait for and that the manager thread has not taken yet.
 */
using System.Collections.Generic;
using System.Threading;

namespace Melvitia.CommService.Logic
{
    public class CmdsTable
    {
        private readonly List<Command> commands = new List<Command>();
        private readonly AutoResetEvent addedEvent = new AutoResetEvent(false);

        public WaitHandle AddedWaitHandle { get { return addedEvent; } }

        public void Add(Command cmd)
        {
            lock (commands)
                commands.Add(cmd);
            addedEvent.Set();
        }

        /// <summary>
        /// Takes all waiting commands, oldest first
        /// </summary>
        public List<Command> TakeAll()
        {
            lock (commands)
            {
                List<Command> taken = new List<Command>(commands);
                commands.Clear();
                return taken;
            }
        }

        public int Count
        {
            get { lock (commands) return commands.Count; }
        }
    }
}
