/*
 * Stand-in for the native client library: its object table. Written from the SDK's callers only.
 * Each native object (Server, Session, launch item, ...) is a HostObject with a small native
 * allocation as its identity (the Server*, Session*, ... pointer the SDK passes back). The SDK holds
 * objects through 16-byte blocks (NativeTypes.SizedBlock16*) whose first field is that pointer; each
 * block holds one reference, and the object goes when its last block is released.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    internal sealed unsafe class HostObject
    {
        private readonly List<IntPtr> mStrings = new List<IntPtr>();

        internal HostObject(string kind, object owner)
        {
            Kind = kind;
            Owner = owner;
            Native = NativeMemory.AllocZeroed(16);
        }

        /// <summary>The object's state; getters read it, setters store into it.</summary>
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        /// <summary>What the object belongs to (a server's broker entry, a session's server, ...).</summary>
        public object Owner { get; set; }

        public string Kind { get; }

        /// <summary>The native pointer (Server*, Session*, ...) that stands for this object.</summary>
        public void* Native { get; private set; }

        internal int References;

        /// <summary>
        /// A UTF-8 copy of text that stays valid while the object lives (for getters that hand out
        /// sbyte*); null for null.
        /// </summary>
        public sbyte* Utf8(string text)
        {
            if (text == null)
                return null;
            IntPtr p = Marshal.StringToCoTaskMemUTF8(text);
            lock (mStrings)
                mStrings.Add(p);
            return (sbyte*)p;
        }

        public T Get<T>(string key, T fallback = default)
        {
            lock (Values)
                return Values.TryGetValue(key, out object v) && v is T t ? t : fallback;
        }

        public void Set(string key, object value)
        {
            lock (Values)
                Values[key] = value;
        }

        internal void Free()
        {
            lock (mStrings)
            {
                foreach (IntPtr p in mStrings)
                    Marshal.FreeCoTaskMem(p);
                mStrings.Clear();
            }
            NativeMemory.Free(Native);
            Native = null;
        }
    }

    internal static unsafe class HostTable
    {
        private static readonly Dictionary<IntPtr, HostObject> sObjects = new Dictionary<IntPtr, HostObject>();

        public static HostObject Create(string kind, object owner = null)
        {
            var obj = new HostObject(kind, owner);
            lock (sObjects)
                sObjects[(IntPtr)obj.Native] = obj;
            return obj;
        }

        /// <summary>The object behind a Server*, Session*, entitlement, ... pointer; null if there is none.</summary>
        public static HostObject Get(void* native)
        {
            if (native == null)
                return null;
            lock (sObjects)
                return sObjects.TryGetValue((IntPtr)native, out HostObject obj) ? obj : null;
        }

        /// <summary>The object behind a block (any SizedBlock16*).</summary>
        public static HostObject FromBlock(void* block)
        {
            return block == null ? null : Get(*(void**)block);
        }

        /// <summary>A new block holding one reference to obj.</summary>
        public static T* NewBlock<T>(HostObject obj) where T : unmanaged
        {
            void** block = (void**)NativeMemory.AllocZeroed(16);
            block[0] = obj.Native;
            lock (sObjects)
                obj.References++;
            return (T*)block;
        }

        /// <summary>Another block to the same object (a copy of a block handed over in an event).</summary>
        public static T* CopyBlock<T>(T* block) where T : unmanaged
        {
            HostObject obj = FromBlock(block);
            return obj == null ? null : NewBlock<T>(obj);
        }

        /// <summary>Releases a block; the object is destroyed with its last block.</summary>
        public static void ReleaseBlock(void* block)
        {
            if (block == null)
                return;
            HostObject obj = FromBlock(block);
            NativeMemory.Free(block);
            if (obj == null)
                return;
            bool last;
            lock (sObjects)
            {
                last = --obj.References <= 0;
                if (last)
                    sObjects.Remove((IntPtr)obj.Native);
            }
            if (last)
                obj.Free();
        }
    }
}
