/*
 * Reads a session description XML body into a language, stream limits and profile names. The
 * public Parse takes raw bytes and hands a MemoryStream to the private overload. That overload
 * walks the document node by node and records values at matching start elements; callers then read
 * them through the properties. Parsing twice with the same instance appends more names to the
 * list.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    internal class SessionSaxHandler
    {
        private int _maxRealtimeStreams;
        private int _maxPlaybackStreams;
        private List<string> _profileNames;
        private string _language;

        public SessionSaxHandler()
        {
            _profileNames = new List<string>();
        }
        
        public void Parse(byte[] aData)
        {
            MemoryStream lMemoryStream = new MemoryStream(aData);
            try
            {
                // The argument is a MemoryStream, so overload resolution picks the private
                // Parse(MemoryStream), not this method.
                Parse(lMemoryStream);
            }
            finally
            {
                lMemoryStream.Close();
            }
        }

        #region Public properties
        public string Language
        {
            get { return _language; }
        }

        public int MaxRealtimeStreams
        {
            get { return _maxRealtimeStreams; }
        }

        public int MaxPlaybackStreams
        {
            get { return _maxPlaybackStreams; }
        }
        
        public List<string> ProfileNames
        {
            get { return _profileNames; }
        }
        #endregion

        #region Private methods
        //
        // <Session language="FI">
        //      <RealtimeStreams max="10"/>
        //      <PlaybackStreams max=""/>
        //      <Profiles>
        //          <Profile>    
        //              <Id>.</Id>
        //              <Name>.</Name>
        //          </Profile>
        //      </Profiles>
        // </Session>
        //		
        private void Parse(MemoryStream aStream)
        {
            XmlReader lReader = XmlReader.Create(aStream);
            try
            {
                while (lReader.Read())
                {
                    if (lReader.IsStartElement("RealtimeStreams"))
                    {
                        int lMaxRT;
                        // An empty or missing max, as for PlaybackStreams in the sample, fails
                        // TryParse and leaves the limit at 0 or its earlier value. A repeated
                        // element overwrites the limit.
                        if (Int32.TryParse(lReader.GetAttribute("max"), out lMaxRT))
                        {
                            _maxRealtimeStreams = lMaxRT;
                        }
                    }
                    else if (lReader.IsStartElement("PlaybackStreams"))
                    {
                        int lMaxPB;
                        if (Int32.TryParse(lReader.GetAttribute("max"), out lMaxPB))
                        {
                            _maxPlaybackStreams = lMaxPB;
                        }
                    }
                    else if (lReader.IsStartElement("Name"))
                    {
                        // Every Name start element anywhere in the document is collected, not only
                        // those under Profile. For <Name>Lobby</Name>, ReadString adds Lobby.
                        _profileNames.Add(lReader.ReadString());
                    }
                    else if (lReader.IsStartElement("Session"))
                    {
                        // Language stays null when the attribute is absent.
                        _language = lReader.GetAttribute("language");
                    }
                }
            }
            finally
            {
                lReader.Close();
            }
        }
        #endregion
    }
}
