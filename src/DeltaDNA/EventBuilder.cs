/*
 * Collects named event parameters in a dictionary. Nested ProductBuilder or EventBuilder values
 * are flattened into their own dictionaries, so the result holds plain data. AddParam returns the
 * builder so calls can be chained.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

namespace DeltaDNA
{
    public class EventBuilder
    {
        private Dictionary<string, object> dict = new Dictionary<string, object>();

        public EventBuilder() { }

        public EventBuilder AddParam(string key, object value)
        {
            // Null values are dropped silently. A repeated key makes Dictionary.Add throw.
            if (value != null)
            {
                // Specialized objects need converting by their "ToDictionary()" methods
                if (value.GetType() == typeof(ProductBuilder))
                {
                    ProductBuilder productBuilder = value as ProductBuilder;
                    value = productBuilder.ToDictionary();
                }
                else if (value.GetType() == typeof(EventBuilder))
                {
                    EventBuilder eventBuilder = value as EventBuilder;
                    value = eventBuilder.ToDictionary();
                }
                dict.Add(key, value);
            }
            return this;
        }

        public Dictionary<string, object> ToDictionary()
        {
            // Returns the internal dictionary itself, so later AddParam calls still change what
            // the caller holds.
            return dict;
        }
    }
}
