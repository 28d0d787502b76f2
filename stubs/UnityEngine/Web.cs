// Stand-in for the Unity engine (WWW requests and forms): there is no network, so every
// download ends at once with an error. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A download that is done as soon as it is made, with an error and no data.</summary>
    public class WWW : YieldInstruction
    {
        private readonly string _url;

        public WWW(string url)
        {
            _url = url;
        }

        public string error
        {
            get { return "No network in this build: " + _url; }
        }

        /// <summary>No texture was downloaded: null.</summary>
        public Texture2D texture
        {
            get { return null; }
        }
    }

    /// <summary>Fields and files to post; kept in order.</summary>
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, object>> _fields = new List<KeyValuePair<string, object>>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, object>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            _fields.Add(new KeyValuePair<string, object>(fieldName, contents));
        }
    }
}
