/*
 * Mutable box carrying one value of type T as a signal parameter; the empty constructor leaves
 * Value at its default.
 */
using System;
using UnityEngine;
using Object = System.Object;

namespace Aftermath.Client.Di
{
    public class ValueReferenceParam<T> 
    {
        public T Value;

        public ValueReferenceParam(T val)
        {
            Value = val;
        }

        public ValueReferenceParam() {}
    }
}
