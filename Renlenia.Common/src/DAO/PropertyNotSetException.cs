/*
 * An exception that carries the key of a property a caller expected but did not find; the key
 * appears in the message and through MissedProertyKey.
 */
using System;

namespace Renlenia.Common.DAO
{
    public class PropertyNotSetException : Exception
    {
        private string _missedPropertyKey;
        public PropertyNotSetException(string missedPropertyKey) : 
            base("Description of property " + missedPropertyKey + " is not setted.")
        {
            _missedPropertyKey = missedPropertyKey;
        }

        public string MissedProertyKey
        {
            get { return _missedPropertyKey; }
        }
    }
}
