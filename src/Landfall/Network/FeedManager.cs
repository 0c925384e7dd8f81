/*
 * Keeps a list of feed messages on a Unity component, ticks each message's Life down by the frame
 * time in every Update, and removes any message whose Life reaches zero or below. AddMessage
 * appends a new entry. Both adding and removing call FeedUpdated after the list changes.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
namespace Landfall.Network
{
    public class FeedMessage
    {
        public string Message { get; private set; }

        public float Life { get; private set; }

        public FeedMessage(string msgBody)
        {

        }
        public void Tick(float tick)
        {
            Life -= tick;
        }
    }
    public class FeedManager : MonoBehaviour
    {
        const float FEED_MSG_LIFE = 5f;
        private void Awake()
        {
            // The list is created in Awake, so AddMessage and Update rely on Awake having already
            // run.
            m_FeedMessages = new List<FeedMessage>();
        }
        private void Update()
        {
            TickFeed();
        }

        private List<FeedMessage> m_FeedMessages;
        [SerializeField]
        private Transform m_FeedGrid;


        private void TickFeed()
        {
            // Walks backwards so that removing the current entry does not shift the indices still
            // to be visited in this pass.
            for (int i = m_FeedMessages.Count - 1; i >= 0; i--)
            {
                FeedMessage msg = m_FeedMessages[i];
                msg.Tick(Time.deltaTime);

                // The check uses <= so a message whose Life lands exactly on 0 is dropped in the
                // same tick.
                if(msg.Life <= 0f)
                {
                    RemoveMessage(msg);
                }

               
            }
        }

        private void RemoveMessage(FeedMessage msg)
        {
            m_FeedMessages.Remove(msg);
            FeedUpdated();
        }

        public void AddMessage(string newMsg)
        {

            FeedMessage msg = new FeedMessage(newMsg);
            m_FeedMessages.Add(msg);
            FeedUpdated();

        }
        private void FeedUpdated()
        {
            foreach (FeedMessage msg in this.m_FeedMessages)
            {
            }
        }




    }

}
