/*
 * Wraps one received gateway message as a header dictionary plus raw body bytes. Its lookups
 * return a fallback instead of throwing when a header is missing. The actions read Gid, Cid, Pid
 * and similar headers through GetHeader and the numeric parsers, and convert StatusCode into their
 * own enum values.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    internal class ActionContext
    {
        private byte[] _body;
        private StringDictionary _headers;

        public ActionContext(StringDictionary aHeaders, byte[] aBody)
        {
            _headers = aHeaders;
            _body = aBody;
        }

        #region Public properties
        public byte[] Body
        {
            get { return _body; }
        }

        public string ResponseCommand
        {
            get
            {
                // StringDictionary compares keys without regard to case, so a header sent as
                // response matches too. A missing header yields an empty string here, not null.
                if (!_headers.ContainsKey("Response"))
                {
                    return string.Empty;
                }
                return _headers["Response"];
            }
        }

        public string RequestCommand
        {
            get
            {
                if (!_headers.ContainsKey("Request"))
                {
                    return string.Empty;
                }
                return _headers["Request"];
            }
        }

        public string StatusCode
        {
            get
            {
                if (!_headers.ContainsKey("Status"))
                {
                    return string.Empty;
                }
                return _headers["Status"];
            }
        }
        #endregion

        #region Public methods
        public string GetHeader(string aKey)
        {
            // StringDictionary.ContainsKey throws on a null key, so a null key gets null back, the
            // same result as an absent header.
            if (aKey == null)
            {
                return null;
            }
            if (!_headers.ContainsKey(aKey))
            {
                return null;
            }
            return _headers[aKey];
        }

        public int ParseIntHeader(string aHeaderKey, int aDefaultValue)
        {
            try
            {
                // A missing key gives null from the indexer and falls through to the default. Text
                // such as abc, or a value beyond the Int32 range, throws, is traced, and also
                // yields the default.
                string lValue = _headers[aHeaderKey];
                if (lValue != null)
                {
                    return int.Parse(_headers[aHeaderKey]);
                }
            }
            catch (Exception e)
            {
                Trace.Write(e + "\n");
            }
            return aDefaultValue;
        }

        public long ParseLongHeader(string aHeaderKey, long aDefaultValue)
        {
            try
            {
                // long.Parse throws on a missing header, and the catch returns the default, as it
                // does for bad text.
                return long.Parse(_headers[aHeaderKey]);
            }
            catch
            {
                return aDefaultValue;
            }
        }
        #endregion
    }
}
