// The host's side of AstSTEELAUTOMATIONLib: the kernel events that the host hands to the add-in.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace HostProgram
{
    public class KernelEvents : AstDotNetExchangeUtilities
    {
        public void OnUseProfile(int database, int profileKey)
        {
            Console.WriteLine("Host: apply profile " + profileKey + " of database " + database);
        }

        public void OnUseCategory(int database, int categoryKey)
        {
            Console.WriteLine("Host: apply category " + categoryKey + " of database " + database);
        }

        public IFiler GetFiler()
        {
            return new Filer();
        }

        /// <summary>
        /// Stands in for the host's parameter pages of a rule.
        /// </summary>
        public void OnShowAutoConnectionSituationPages(IFiler filer, string ruleInternalName, bool readOnly)
        {
            using (SituationPages pages = new SituationPages((Filer)filer, ruleInternalName, readOnly))
                pages.ShowDialog();
        }
    }

    /// <summary>
    /// A flat list of names and values, in the order getData reads them, with an attribute per
    /// name.
    /// </summary>
    public class Filer : IFiler
    {
        private readonly List<object> m_data = new List<object>();
        private readonly Dictionary<string, int> m_attributes = new Dictionary<string, int>();

        public void writeItem(int value, string name) { Write(value, name); }

        public void writeItem(double value, string name) { Write(value, name); }

        public void writeItem(string value, string name) { Write(value, name); }

        /// <summary>
        /// A name already written gets the new value in its place.
        /// </summary>
        private void Write(object value, string name)
        {
            int index = m_data.IndexOf(name);
            if (index >= 0 && index % 2 == 0)
            {
                m_data[index + 1] = value;
                return;
            }
            m_data.Add(name);
            m_data.Add(value);
        }

        public void setItemAttr(int attribute, string name)
        {
            m_attributes[name] = attribute;
        }

        public int getItemAttr(string name)
        {
            int attribute;
            m_attributes.TryGetValue(name, out attribute);
            return attribute;
        }

        public object getData(int index)
        {
            return m_data[index];
        }

        public int Length()
        {
            return m_data.Count;
        }

        public int readVersion()
        {
            return 1;
        }
    }
}
