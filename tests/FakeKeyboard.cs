using System;
using System.Collections.Generic;
using PelreNor.Models;

namespace PelreNor.Tests
{
    /// <summary>
    /// Plays the keyboard for KeyboardDriver: records each report sent and answers each receive
    /// with the next queued reply, or with the exception queued in its place.
    /// </summary>
    internal class FakeKeyboard : IUSBDriver
    {
        public readonly List<byte[]> Sent = new List<byte[]>();
        public readonly List<string> ConnectedPatterns = new List<string>();
        public readonly Queue<object> Replies = new Queue<object>();
        public int SendResult = 0;
        public int Disconnects;

        public bool IsConnected { get; private set; }

        public short ConnectedProductId { get; set; } = 22;

        public bool Connect(int vendorId, int[] productIds, string pattern)
        {
            ConnectedPatterns.Add(pattern);
            IsConnected = true;
            return true;
        }

        public void Disconnect()
        {
            IsConnected = false;
            Disconnects++;
        }

        public int Send(byte[] sendData, int timeout)
        {
            Sent.Add((byte[])sendData.Clone());
            return SendResult == 0 ? sendData.Length : SendResult;
        }

        public byte[] Receive(int timeout, string id)
        {
            var reply = Replies.Dequeue();
            if (reply is Exception exception)
            {
                throw exception;
            }
            return (byte[])reply;
        }

        /// <summary>Queues a reply of the given length starting with the given bytes.</summary>
        public void Reply(int length, params byte[] start)
        {
            var reply = new byte[length];
            start.CopyTo(reply, 0);
            Replies.Enqueue(reply);
        }
    }
}
