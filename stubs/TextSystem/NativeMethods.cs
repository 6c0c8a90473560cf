// STAND-IN: the native event and text system behind VALVINOR.AN.EventDescriptionProviderNet (the maker's native
// library), built into that assembly. A plain replacement: its text modules are its own text format, one text a line,
//   # comment
//   <namespace> <TAB> <language> <TAB> <key> <TAB> <text>
// An event id's description is the text of key <id> in namespace "EventDescriptions", an error number's the text of
// key <number> in namespace "ErrorNumbers", both asked through the provider's text callback; "{0}" in a text takes
// the event data as hexadecimal bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace VALVINOR.AN.EventDescriptionProviderNet
{
    internal unsafe struct EVENT_DESCRIPTION_PROVIDER
    {
        internal IntPtr TextCallback;
        internal void* Option;
        internal sbyte* TextBuffer;
        internal uint TextBufferSize;
    }

    internal static unsafe class NativeMethods
    {
        internal const int EntryNotFound = -2144327656;
        internal const int LanguageNotFound = 1076897818;
        internal const int NamespaceNotFound = -2144327652;
        internal const int FileError = -2144327600;

        internal const string EventNamespace = "EventDescriptions";
        internal const string ErrorNamespace = "ErrorNumbers";

        /// <summary>The text databases by handle: namespace, language, key, text.</summary>
        private static readonly Dictionary<int, List<string[]>> Databases = new Dictionary<int, List<string[]>>();
        private static int nextDatabase = 1;

        internal static uint strlen(sbyte* text)
        {
            uint length = 0;
            while (text[length] != 0) length++;
            return length;
        }

        internal static void* AllocateBuffer(uint count)
        {
            return (void*)Marshal.AllocHGlobal((int)count + 1);
        }

        private static string Text(sbyte* text)
        {
            return text == null ? null : new string(text, 0, (int)strlen(text), Encoding.UTF8);
        }

        /// <summary>Calls back with a string as NUL-ended UTF-8.</summary>
        private static int WithUtf8(string text, Func<IntPtr, int> call)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
                return call(buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>Opens an empty text database; its handle is written to *db.</summary>
        internal static int mtxtSysOpenDb(void** db)
        {
            lock (Databases)
            {
                *(int*)db = nextDatabase;
                Databases[nextDatabase++] = new List<string[]>();
            }
            return 0;
        }

        /// <summary>Adds the texts of a text module file to the database.</summary>
        internal static int mtxtSysAddDbFile(int db, sbyte* path)
        {
            string file = Text(path);
            if (!File.Exists(file)) return FileError;
            lock (Databases)
            {
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    string[] fields = line.Split(new[] { '\t' }, 4);
                    if (fields.Length == 4) Databases[db].Add(fields);
                }
            }
            return 0;
        }

        /// <summary>Finds a text and hands it to the callback; else the error of the first part that is missing.</summary>
        internal static int mtxtSysGetText(int db, sbyte* ns, sbyte* lang, sbyte* key, IntPtr callback, void* opt)
        {
            string nameSpace = Text(ns), language = Text(lang), name = Text(key);
            List<string[]> texts;
            lock (Databases) texts = new List<string[]>(Databases[db]);
            if (!texts.Exists(t => t[0] == nameSpace)) return NamespaceNotFound;
            if (!texts.Exists(t => t[0] == nameSpace && t[1] == language)) return LanguageNotFound;
            string[] found = texts.Find(t => t[0] == nameSpace && t[1] == language && t[2] == name);
            if (found == null) return EntryNotFound;
            var call = (delegate* unmanaged[Cdecl]<void*, sbyte*, sbyte*, sbyte*, sbyte*, int>)callback;
            return WithUtf8(found[3], text => call(opt, ns, lang, key, (sbyte*)text));
        }

        /// <summary>Hands each language of the database to the callback once.</summary>
        internal static int mtxtSysGetLanguages(int db, IntPtr callback, void* opt)
        {
            var call = (delegate* unmanaged[Cdecl]<void*, sbyte*, sbyte*, int>)callback;
            List<string[]> texts;
            lock (Databases) texts = new List<string[]>(Databases[db]);
            var seen = new HashSet<string>();
            foreach (string[] text in texts)
                if (seen.Add(text[0] + "\t" + text[1]))
                    WithUtf8(text[0], nameSpace => WithUtf8(text[1], language => call(opt, (sbyte*)nameSpace, (sbyte*)language)));
            return 0;
        }

        internal static void mtxtSysFreeDbFile(int db)
        {
            lock (Databases) Databases.Remove(db);
        }

        /// <summary>
        /// A provider that asks its texts through the text callback, which writes each text, NUL-ended, into the
        /// text buffer.
        /// </summary>
        internal static EVENT_DESCRIPTION_PROVIDER* evdescInitializeProvider(IntPtr textCallback, void* opt, sbyte* textBuffer, uint textBufferSize)
        {
            var provider = (EVENT_DESCRIPTION_PROVIDER*)Marshal.AllocHGlobal(sizeof(EVENT_DESCRIPTION_PROVIDER));
            provider->TextCallback = textCallback;
            provider->Option = opt;
            provider->TextBuffer = textBuffer;
            provider->TextBufferSize = textBufferSize;
            return provider;
        }

        internal static void evdescDeInitializeProvider(EVENT_DESCRIPTION_PROVIDER* provider)
        {
            if (provider != null) Marshal.FreeHGlobal((IntPtr)provider);
        }

        /// <summary>
        /// Asks the text of the key through the text callback, which answers 0 with the text in the text buffer, or
        /// an error; the description, with the data in place of {0}, goes to the formatter.
        /// </summary>
        private static int Describe(EVENT_DESCRIPTION_PROVIDER* provider, string nameSpace, string key, sbyte* lang, byte[] data, IntPtr formatter, void* opt)
        {
            var ask = (delegate* unmanaged[Cdecl]<void*, sbyte*, sbyte*, sbyte*, sbyte*, int>)provider->TextCallback;
            provider->TextBuffer[0] = 0;
            int error = WithUtf8(nameSpace, ns => WithUtf8(key, k => ask(provider->Option, (sbyte*)ns, lang, (sbyte*)k, provider->TextBuffer)));
            if (error != 0) return error;
            string description = Text(provider->TextBuffer).Replace("{0}", data == null ? "" : BitConverter.ToString(data).Replace("-", " "));
            var format = (delegate* unmanaged[Cdecl]<void*, sbyte*, sbyte*, int>)formatter;
            return WithUtf8(description, text => format(opt, lang, (sbyte*)text));
        }

        internal static int evdescGetFromEventId(EVENT_DESCRIPTION_PROVIDER* provider, int eventId, sbyte* lang, byte* data, uint dataLength, byte blobType, IntPtr formatter, void* opt)
        {
            byte[] bytes = new byte[dataLength];
            if (data != null) Marshal.Copy((IntPtr)data, bytes, 0, (int)dataLength);
            return Describe(provider, EventNamespace, eventId.ToString(), lang, bytes, formatter, opt);
        }

        internal static int evdescGetFromErrorNr(EVENT_DESCRIPTION_PROVIDER* provider, uint errorNr, sbyte* lang, IntPtr formatter, void* opt)
        {
            return Describe(provider, ErrorNamespace, errorNr.ToString(), lang, null, formatter, opt);
        }
    }
}
