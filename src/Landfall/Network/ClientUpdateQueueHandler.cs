/*
 * Buffers Photon events and passes each one to the handler given at construction. Run drains the
 * queue in order, and Enque drops the backlog once it reaches five items. A private tick path
 * dispatches one item once 1/60 s of unscaled time has built up.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Landfall.Network
{
    public class ClientUpdateQueueHandler
    {
        private const int THRESHOLD_VALUE = 5;
        private float m_RecieveRate = 1f / TICK_RATE;
        private const float TICK_RATE = 60;
        private float m_TickCounter = 0;

        private System.Action<EventData> m_HandleAction;
        private Queue<EventData> m_MsgQueue;

        public ClientUpdateQueueHandler(System.Action<EventData> handleFunc)
        {
            m_HandleAction = handleFunc;
            m_MsgQueue = new Queue<EventData>();
        }

        public void Enque(EventData data)
        {
            m_MsgQueue.Enqueue(data);
            if (m_MsgQueue.Count >= THRESHOLD_VALUE)
            {
                // The fifth item arrives and then all five are discarded, so after Enque the queue
                // never holds more than four items.
                m_MsgQueue.Clear();
            }
        }

        public void Run()
        {
            while(m_MsgQueue.Count > 0)
            {
                EventData data = m_MsgQueue.Dequeue();
                m_HandleAction.Invoke(data);
            }
        }

        private void IncrementTick()
        {
            m_TickCounter += Time.unscaledDeltaTime;
        }

        private void CheckTickValue()
        {
            if(m_TickCounter >= m_RecieveRate)
            {
                
                if (m_MsgQueue.Count <= 0)
                {

                    ResetTickCounter();
                    return;
                }

                EventData data = m_MsgQueue.Dequeue();
                m_HandleAction.Invoke(data);

                ResetTickCounter();
            }
        }

        private void ResetTickCounter()
        {
            m_TickCounter = 0;

            //If we have fallen behind, give more time.
            m_TickCounter += (m_MsgQueue.Count * 0.005f);
        }
    }
}
