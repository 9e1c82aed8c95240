/*
 * Describes one organizational unit found by a directory scan: its path, name, distinguished name,
 * category and object classes, plus a flag saying whether another OU shares its name. Equals, the
 * == and != operators and the hash all go by Name alone. Two OUs in different places with the same
 * name therefore compare equal.
 */
using System.Collections.Generic;

namespace ADExport
{
    public class OuToInclude
    {
        // MemberVariables
        private string m_AdsPath = "";
        private string m_Name = "";
        private string m_DistinguishedName = "";
        private string m_ObjectCategory = "";
        private List<string> m_ObjectClassList;
        /// <summary>
        /// Set by the scanner after all domains are read, for each OU whose name occurs more than
        /// once.
        /// </summary>
        private bool m_IsDuplicate;

        public OuToInclude(string adsPath, string name, string sDN, string objectCategory, List<string> objectClasses, bool isDuplicate = false)
        {
            m_AdsPath = adsPath;
            m_Name = name;
            m_DistinguishedName = sDN;
            m_ObjectCategory = objectCategory;
            m_ObjectClassList = objectClasses;
            m_IsDuplicate = isDuplicate;
        }

        public string AdsPath
        {
            get { return m_AdsPath; }
            set { m_AdsPath = value; }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public string DistinguishedName
        {
            get { return m_DistinguishedName; }
            set { m_DistinguishedName = value; }
        }
        public string ObjectCategory
        {
            get { return m_ObjectCategory; }
            set { m_ObjectCategory = value; }
        }
        public List<string> ObjectClassList
        {
            get { return m_ObjectClassList; }
            set { m_ObjectClassList = value; }
        }
        public bool IsDuplicate
        {
            get { return m_IsDuplicate; }
            set { m_IsDuplicate = value; }
        }


        // Methods
        public override string ToString()
        {
            // Returns Name only, so any text display of the object shows just the OU name.
            return Name;
        }

        public override bool Equals(object obj)
        {
            OuToInclude other = obj as OuToInclude;
            // Name is compared with ==, an ordinal case-sensitive comparison, unlike the
            // case-insensitive distinguished-name keys the scanner uses.
            return !ReferenceEquals(other, null) &&
                   this.Name == other.Name;
        }


        /// <summary>
        /// Compares as Equals does; two nulls are equal, and a null and an OU are not.
        /// </summary>
        public static bool operator ==(OuToInclude ou1, OuToInclude ou2)
        {
            // Static object.Equals returns true for the same reference or two nulls and false if
            // only one is null; otherwise it calls the Equals override above.
            return Equals(ou1, ou2);
        }

        public static bool operator !=(OuToInclude ou1, OuToInclude ou2)
        {
            return !Equals(ou1, ou2);
        }

        /// <summary>
        /// The hash follows Name, as Equals does, so equal objects have equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            // A null Name hashes to zero, matching Equals, which treats two null names as equal.
            return Name == null ? 0 : Name.GetHashCode();
        }

    }
}
