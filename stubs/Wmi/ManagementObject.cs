// Stand-in for the WMI service of the monitored Windows computer (System.Management): Mono's
// System.Management does not work and no Windows host can be had here. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>
    /// One instance of a WMI class. Reading a property loads the instance when it was not loaded
    /// yet; Get loads it anew.
    /// </summary>
    public class ManagementObject
    {
        private ManagementPath m_path;
        private Dictionary<string, object> m_properties;

        /// <summary>
        /// The scope and options are ignored here, so every instance is read from this machine
        /// whatever server the scope names; the System.Management class binds to the server and
        /// namespace of its scope.
        /// </summary>
        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            m_path = path;
        }

        internal ManagementObject(string className, Dictionary<string, object> properties)
        {
            m_properties = properties;
            // The key of the instance: DeviceID or Name, none for a class with one instance.
            string strPath = className;
            foreach (string strKey in new string[] { "DeviceID", "Name" })
            {
                if (properties.ContainsKey(strKey))
                {
                    strPath = string.Format("{0}.{1}=\"{2}\"", className, strKey, properties[strKey]);
                    break;
                }
            }
            m_path = new ManagementPath(strPath);
        }

        public void Get()
        {
            // Class.Key='value', Class='value' (the DeviceID key) or Class
            string strPath = m_path.RelativePath;
            string strClass = strPath;
            string strKey = null;
            string strValue = null;
            int iEqual = strPath.IndexOf('=');
            if (iEqual >= 0)
            {
                strClass = strPath.Substring(0, iEqual);
                strValue = strPath.Substring(iEqual + 1).Trim('\'', '"');
                strKey = "DeviceID";
                int iDot = strClass.IndexOf('.');
                if (iDot >= 0)
                {
                    strKey = strClass.Substring(iDot + 1);
                    strClass = strClass.Substring(0, iDot);
                }
            }

            List<Dictionary<string, object>> instances = StandInHost.GetInstances(strClass);
            foreach (Dictionary<string, object> instance in instances)
            {
                if (strKey == null ? instances.Count == 1 :
                    (instance.ContainsKey(strKey) && string.Equals(Convert.ToString(instance[strKey]), strValue, StringComparison.OrdinalIgnoreCase)))
                {
                    m_properties = instance;
                    return;
                }
            }
            throw new ManagementException("Not found ");
        }

        public object this[string propertyName]
        {
            get
            {
                if (m_properties == null)
                {
                    Get();
                }
                object value;
                if (!m_properties.TryGetValue(propertyName, out value))
                {
                    throw new ManagementException("Not found ");
                }
                return value;
            }
        }

        public object GetPropertyValue(string propertyName)
        {
            return this[propertyName];
        }
    }

    public class ObjectGetOptions
    {
    }

    /// <summary>
    /// A WMI class; GetInstances lists its instances as they are now.
    /// </summary>
    public class ManagementClass
    {
        private ManagementPath m_path;

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            m_path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(m_path.RelativePath);
        }
    }

    /// <summary>
    /// Runs a SELECT * FROM Class query.
    /// </summary>
    public class ManagementObjectSearcher
    {
        private ObjectQuery m_query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            m_query = query;
        }

        public ManagementObjectCollection Get()
        {
            // Only the word after FROM is used: the selected property list and any WHERE clause
            // are ignored, so every instance of the class comes back, whereas WMI filters the
            // instances by the WHERE clause.
            string[] words = m_query.QueryString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int iFrom = Array.FindIndex(words, w => string.Equals(w, "FROM", StringComparison.OrdinalIgnoreCase));
            if (iFrom < 0 || iFrom + 1 >= words.Length)
            {
                throw new ManagementException("Invalid query ");
            }
            return new ManagementObjectCollection(words[iFrom + 1]);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> m_objects = new List<ManagementObject>();

        /// <summary>
        /// The instances are read and wrapped here, and this collection is not disposable, unlike
        /// the System.Management one, which implements IDisposable.
        /// </summary>
        internal ManagementObjectCollection(string className)
        {
            foreach (Dictionary<string, object> instance in StandInHost.GetInstances(className))
            {
                m_objects.Add(new ManagementObject(className, instance));
            }
        }

        public int Count
        {
            get { return m_objects.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_objects.GetEnumerator();
        }
    }
}
