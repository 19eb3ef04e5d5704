using System.Collections.Generic;

namespace DockingModule
{
	/// <summary>
	/// FIFO shared between the callback side, which appends under a lock, and Update, which drains
	/// it.
	/// </summary>
	public class MessageQueue
	{
		private const int MAX_MSG_PER_FRAME = 1000;
		public Queue<CMessage> m_dqMessageQueue = new Queue<CMessage>();
		
		public void AppendMessage(CMessage pMsg)
		{
			lock (m_dqMessageQueue) {
				m_dqMessageQueue.Enqueue(pMsg);
			}
		}
		
		public void RunMessages()
		{
			int nCount = 0;
			// Each pop holds the lock only briefly and handles the message outside it, so a
			// handler can append without blocking. At most MAX_MSG_PER_FRAME messages run per
			// call.
			do {
				
				CMessage pop = new CMessage();
				bool bOK = false;
				lock (m_dqMessageQueue) {
					if (m_dqMessageQueue.Count > 0) {
						pop = m_dqMessageQueue.Dequeue();
						bOK = true;
					}
				}
				if (!bOK) {
					break;
				}
				
				DockingService.ExecuteMessage(pop);
				
			} while (MAX_MSG_PER_FRAME > ++nCount);
			
		}
		
	}
}
