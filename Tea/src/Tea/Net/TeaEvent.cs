/*
 * Defines the event record that is serialized into TEA messages, and a builder that puts one
 * together. Only members marked JsonProperty are written, as event, params and local_time_ms; the
 * Callback is left out. The builder does not keep parameters in a dictionary. It chains delegates,
 * one per Add call, and Build replays them in call order into a new JObject. The result is
 * serialized into the Params string. An event with no parameters keeps Params as "{}".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SyvoNor.Utils;
using System;

namespace Tea.Net
{
    /// <summary>
    /// TEA事件
    /// </summary>
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    internal class TeaEvent : ITeaEvent
    {
        /// <summary>
        /// 回调
        /// </summary>
        [JsonIgnore]
        public Action Callback { get; set; }

        /// <summary>
        /// 事件名称
        /// </summary>
        [JsonProperty(PropertyName = "event", NullValueHandling = NullValueHandling.Ignore)]
        public string EventName { get; set; } = string.Empty;

        /// <summary>
        /// 参数 序列化后的字符串
        /// </summary>
        [JsonProperty(PropertyName = "params", NullValueHandling = NullValueHandling.Ignore)]
        public string Params { get; set; } = "{}";

        /// <summary>
        /// 事件事件 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "local_time_ms", NullValueHandling = NullValueHandling.Ignore)]
        public long TimeStamp { get; set; }

        /// <summary>
        /// The defaults above give a new event an empty name, "{}" as params and a timestamp of 0.
        /// </summary>
        public TeaEvent()
        {
        }
    }

    /// <summary>
    /// Entry point for creating events, either through a fluent builder or directly without
    /// parameters.
    /// </summary>
    public static class TeaEventBuilder
    {
        /// <summary>
        /// 构造TeaEvent
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static ITeaEventBuilder Create(string eventName, long timeStamp)
        {
            return new EventBuilder(eventName, timeStamp);
        }

        /// <summary>
        /// Builds an event with no parameters and no callback in one step, so Params stays "{}".
        /// </summary>
        public static ITeaEvent BuildEventWithoutParams(string eventName, long timeStamp)
        {
            return new TeaEvent()
            {
                EventName = eventName,
                TimeStamp = timeStamp
            };
        }

        /// <summary>
        /// Each Add call returns the same builder, so calls can be chained, and the builder is not
        /// meant for use from several threads at once.
        /// </summary>
        private class EventBuilder : ITeaEventBuilder
        {
            private readonly string _eventName;

            private readonly long _timeStamp;

            /// <summary>
            /// Holds the newest delegate in the chain, which runs the earlier ones first; it stays
            /// null until a parameter is added.
            /// </summary>
            private Action<JObject> _paramAction;

            internal EventBuilder(string eventName, long timeStamp)
            {
                _eventName = eventName;
                _timeStamp = timeStamp;
            }

            public ITeaEventBuilder AddLongParam(string paramName, long paramValue)
            {
                return AddCustomParam(paramName, paramValue);
            }

            public ITeaEventBuilder AddIntParam(string paramName, int paramValue)
            {
                return AddCustomParam(paramName, paramValue);
            }

            public ITeaEventBuilder AddStringParam(string paramName, string paramValue)
            {
                return AddCustomParam(paramName, paramValue);
            }

            /// <summary>
            /// 添加自定义参数
            /// </summary>
            /// <param name="paramName">参数名</param>
            /// <param name="paramValue">参数值</param>
            private ITeaEventBuilder AddCustomParam<T>(string paramName, T paramValue)
            {
                // Capturing the old delegate before replacing it keeps the parameters in order:
                // AddIntParam("a", 1).AddStringParam("b", "x") writes a first and then b.
                var previousWriter = _paramAction;
                _paramAction = jsonObject =>
                {
                    previousWriter?.Invoke(jsonObject);
                    // JObject.Add throws on a duplicate property name, so adding the same
                    // parameter name twice fails at Build rather than here.
                    jsonObject.Add(paramName, JToken.FromObject(paramValue));
                };

                return this;
            }

            /// <summary>
            /// Build can be called more than once, and each call replays the whole chain into a
            /// fresh JObject, giving independent events.
            /// </summary>
            public ITeaEvent Build(Action callback = null)
            {
                var teaEvent = new TeaEvent
                {
                    EventName = _eventName,
                    TimeStamp = _timeStamp,
                    Callback = callback
                };

                // With no parameters added, Params keeps its default "{}" and no serialization is
                // done.
                if (_paramAction != null)
                {
                    var jsonObject = new JObject();

                    _paramAction(jsonObject);

                    // 序列参数
                    teaEvent.Params = JsonUtils.SerializeObject(jsonObject);
                }

                return teaEvent;
            }
        }
    }
}
