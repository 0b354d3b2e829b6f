// Stand-in for Zenject's extra-argument pairs: values handed to Instantiate/Install/Create that
// fill constructor parameters by type before the container is asked.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal struct TypeValuePair
    {
        public Type Type;
        public object Value;

        public TypeValuePair(Type type, object value)
        {
            Type = type;
            Value = value;
        }

        public static List<TypeValuePair> FromObjects(object[] values)
        {
            var result = new List<TypeValuePair>();
            if (values != null)
            {
                foreach (var value in values)
                {
                    if (value != null)
                    {
                        result.Add(new TypeValuePair(value.GetType(), value));
                    }
                }
            }
            return result;
        }
    }
}
