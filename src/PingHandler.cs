/*
 * Measures round-trip time: AddPingMessage stamps an identifier with Time.time, and
 * PingMessageRecieved finds that stamp, logs the difference in milliseconds and removes the entry.
 * The static list is shared by all callers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PingMessage
{
    public int Identifier { get; private set; }
    public float TimeStamp { get; private set; }

    public PingMessage(int identifier)
    {
        this.Identifier = identifier;
        // Time.time is the start time of the current frame, so results are only as fine as the
        // frame length.
        this.TimeStamp = Time.time;
    }
}

public static class PingHandler
{
    private static List<PingMessage> m_PingMessages = new List<PingMessage>();

    public static void AddPingMessage(int identifier)
    {
        PingMessage pMessage = new PingMessage(identifier);
        m_PingMessages.Add(pMessage);
    }

    public static void PingMessageRecieved(int identifier)
    {
        float timeStampReceived = Time.time;

        // With duplicate identifiers, the oldest matching entry is used first.
        PingMessage message = m_PingMessages.Find(p => p.Identifier == identifier);
        if (message == null)
        {
            Debug.LogError("Cannot find ping message with ID: " + identifier);
            return;
        }

        float timeStampSent = message.TimeStamp;

        float netTime = timeStampReceived - timeStampSent;
        // A send at 1.00 s and a reply at 1.05 s log 50 ms.
        Debug.Log("Ping: " + netTime * 1000f + " ms");

        m_PingMessages.Remove(message);
    }
}
