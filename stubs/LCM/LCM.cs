// Stand-in for the LCM library: the LCM object (URLs, Singleton, Publish, Subscribe, Unsubscribe)
// with only the memq:// provider, which hands each published message to the subscribers of this
// LCM object inside the process. Channels are matched as whole regular expressions, as in LCM.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace LCM.LCM
{
    public class LCM
    {
        static LCM singleton;
        readonly List<Provider> providers = new List<Provider>();
        readonly List<(string channel, Regex regex, LCMSubscriber sub)> subscriptions = new List<(string, Regex, LCMSubscriber)>();

        // Without URLs the in-process provider is used (the only one here). URLParser refuses
        // a bare "memq://", so the default names a network.
        public LCM(params string[] urls)
        {
            foreach (string url in urls.Length > 0 ? urls : new[] { "memq://local" })
            {
                string protocol = new URLParser(url).Get("protocol");
                if (protocol != "memq")
                    throw new ArgumentException("LCM: Unknown provider: " + protocol);
                providers.Add(new MemqProvider(this));
            }
        }

        public static LCM Singleton
        {
            get { lock (typeof(LCM)) return singleton ??= new LCM(); }
        }

        public void Publish(string channel, LCMEncodable msg)
        {
            LCMDataOutputStream outs = new LCMDataOutputStream();
            msg.Encode(outs);
            foreach (Provider p in providers)
                p.Publish(channel, outs.Buffer, 0, outs.Length);
        }

        public void Subscribe(string channel, LCMSubscriber sub)
        {
            lock (subscriptions)
                subscriptions.Add((channel, new Regex("^" + channel + "$"), sub));
            foreach (Provider p in providers)
                p.Subscribe(channel);
        }

        public void Unsubscribe(string channel, LCMSubscriber sub)
        {
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.channel == channel && s.sub == sub);
            foreach (Provider p in providers)
                p.Unsubscribe(channel);
        }

        // Called by providers: each matching subscriber reads its own stream over the message.
        internal void ReceiveMessage(string channel, byte[] data, int offset, int len)
        {
            List<(string channel, Regex regex, LCMSubscriber sub)> subs;
            lock (subscriptions)
                subs = subscriptions.FindAll(s => s.regex.IsMatch(channel));
            foreach (var s in subs)
                s.sub.MessageReceived(this, channel, new LCMDataInputStream(data, offset, len));
        }
    }

    class MemqProvider : Provider
    {
        readonly LCM lcm;
        public MemqProvider(LCM lcm) { this.lcm = lcm; }
        public void Publish(string channel, byte[] data, int offset, int len) { lcm.ReceiveMessage(channel, data, offset, len); }
        public void Subscribe(string channel) { }
        public void Unsubscribe(string channel) { }
        public void Close() { }
    }
}
