/*
 * A singleton behaviour that receives string messages from the native console, decodes each with
 * StringUtils.DeserializeString into a dictionary and hands it to LunarNativeCallback, dropping it
 * when no callback is set.
 */
#region

using System;
using System.Collections.Generic;
using LunarConsolePluginInternal;
using ZENRIVAN.Common.Unity;

#endregion

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    public class LunarNativeListener : SingletonBehavior<LunarNativeListener>
    {
        public Action<IDictionary<string, string>> LunarNativeCallback { get; set; }

        private void NativeMessageCallback(string param)
        {
            if (LunarNativeCallback == null)
                return;

            LunarNativeCallback(StringUtils.DeserializeString(param));
        }
    }
}
