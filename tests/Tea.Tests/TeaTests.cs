using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Internal;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Newtonsoft.Json.Linq;
using SyvoNor.Utils;
using Tea.Net;
using Xunit;

namespace Tea.Tests
{
    public class TeaTests
    {
        [Fact]
        public void EventParametersGoIntoTheUploadedJson()
        {
            // The value 5000000000 is beyond the int range, so it must survive as a 64-bit number.
            var teaEvent = TeaEventBuilder.Create("sync_done", 1700000000000L)
                .AddLongParam("bytes", 5000000000L)
                .AddIntParam("files", 3)
                .AddStringParam("kind", "full")
                .Build();
            var header = TeaHeaderBuilder.Create("1.2.3", "10.0.0.5").Build();

            // EventUploader sends the message serialised this way.
            var json = JObject.Parse(JsonUtils.SerializeObject(
                TeaMessageBuilder.Build("u1", header, new List<ITeaEvent> { teaEvent })));

            var sent = json["events"][0];
            Assert.Equal("sync_done", (string) sent["event"]);
            Assert.Equal(1700000000000L, (long) sent["local_time_ms"]);
            // Params is one JSON string, not a nested object, with keys in the order they were
            // added.
            Assert.Equal("{\"bytes\":5000000000,\"files\":3,\"kind\":\"full\"}", (string) sent["params"]);
            Assert.Equal("u1", (string) json["user"]["user_unique_id"]);
            Assert.Equal("1.2.3", (string) json["header"]["app_version"]);
            // An event without parameters still carries "{}" and not null.
            Assert.Equal("{}", TeaEventBuilder.BuildEventWithoutParams("empty", 1).Params);
        }

        [Fact]
        public void HeaderBuilderWritesItsFieldsAndCustomHeaders()
        {
            var builder = TeaHeaderBuilder.Create("1.2.3", "10.0.0.5");
            var plain = JObject.Parse(JsonUtils.SerializeObject(builder.Build()));
            Assert.Equal("com.renlenia.downloader.windows", (string) plain["app_package"]);
            Assert.Equal("1.2.3", (string) plain["app_version"]);
            Assert.Equal("10.0.0.5", (string) plain["client_ip"]);
            Assert.Equal("win", (string) plain["os_name"]);
            Assert.Equal("win", (string) plain["device_model"]);
            Assert.Equal("UNKNOWN", (string) plain["traffic_type"]);
            // With no custom headers, the "custom" field is left out altogether.
            Assert.Null(plain["custom"]);

            builder.AddCustomHeader("channel", "beta")
                   .AddCustomHeaders(new Dictionary<string, object> { { "build", 42 } });
            var custom = JObject.Parse(JsonUtils.SerializeObject(builder.Build()))["custom"];
            Assert.Equal("beta", (string) custom["channel"]);
            Assert.Equal(42, (int) custom["build"]);

            // Adding "build" a second time makes Build throw ArgumentException for the duplicate
            // key.
            builder.AddCustomHeader("build", 43);
            Assert.Throws<ArgumentException>(() => builder.Build());
        }

        [Fact]
        public void DispatcherSendsAtMostTwentyAndTakesBackARequeuedBatch()
        {
            var dispatcher = new RecordingDispatcher();
            dispatcher.Start();
            try {
                // The first item is sent alone, and SendBatch then blocks on it. That lets the
                // other 44 pile up in the queue.
                dispatcher.Enqueue(0);
                Assert.True(dispatcher.FirstTaken.Wait(TimeSpan.FromSeconds(10)));
                for (var i = 1; i < 45; i++) {
                    dispatcher.Enqueue(i);
                }
                // The first batch is handed back while the other 44 wait in the queue.
                dispatcher.Release.Set();
                // The loop waits for four batches. The handed-back batch goes to the end of the
                // queue.
                Assert.True(SpinWait.SpinUntil(() => dispatcher.Count == 4, TimeSpan.FromSeconds(10)));
            } finally {
                dispatcher.Stop();
            }

            // The first batch is {0}. The 44 queued items go out as 20 and 20. The last 4 then
            // join the requeued 0 to make 5.
            Assert.Equal(new[] { 1, 20, 20, 5 }, dispatcher.Batches.Select(b => b.Length));
            Assert.Equal(new[] { 41, 42, 43, 44, 0 }, dispatcher.Batches[3]);
        }

        [Fact]
        public void SentEventStopsAtTheHiddenUploadAddress()
        {
            var appender = new MemoryAppender();
            // Warnings logged by EventDispatcher are captured here.
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(EventDispatcher).Assembly), appender);
            var called = false;

            // TeaAgent is process-wide state. The finally block stops the shared dispatcher so
            // later tests start clean.
            TeaAgent.Initialize("u1", "1.0.0", builder => builder.AddCustomHeader("channel", "test"));
            try {
                TeaAgent.SendEvent(TeaEventBuilder.Create("open", 1).Build(() => called = true));

                LoggingEvent warning = null;
                SpinWait.SpinUntil(() => (warning = appender.GetEvents().FirstOrDefault(
                    e => e.LoggerName == typeof(EventDispatcher).FullName && e.Level == Level.Warn)) != null,
                    TimeSpan.FromSeconds(15));
                Assert.NotNull(warning);
                Assert.IsType<TypeInitializationException>(warning.ExceptionObject);
                Assert.Equal(typeof(StringTable).FullName, ((TypeInitializationException) warning.ExceptionObject).TypeName);
                // A send that fails with this warning never runs the event's callback.
                Assert.False(called);
            } finally {
                EventDispatcher.Instance.Stop();
            }
        }

        private sealed class RecordingDispatcher : BatchDispatcher<int>
        {
            public readonly List<int[]> Batches = new List<int[]>();
            public readonly ManualResetEventSlim FirstTaken = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Release = new ManualResetEventSlim();

            public RecordingDispatcher() : base(20, 3)
            {
            }

            public int Count
            {
                get {
                    // The lock is needed because SendBatch adds on the dispatcher thread while the
                    // test reads Count.
                    lock (Batches) {
                        return Batches.Count;
                    }
                }
            }

            protected override void SendBatch(ICollection<int> events)
            {
                lock (Batches) {
                    Batches.Add(events.ToArray());
                }
                // Only the first batch blocks and is handed back. Later batches are just recorded.
                if (!FirstTaken.IsSet) {
                    FirstTaken.Set();
                    Release.Wait();
                    // As EventDispatcher does with a batch the server throttled.
                    EnqueueAll(events);
                }
            }
        }
    }
}
