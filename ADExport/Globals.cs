// What type of directory object is it
public enum DirObjectType
    {
        User,
        Group,
        Both
    }

namespace ADExport
{
    /// <summary>
    /// Marks how a user is classed for export; None means neither student nor staff.
    /// </summary>
    public enum UserTypeForExport
    {
        None,
        Student,
        Staff
    }
    public static class Globals
    {
        public const string TOOL_ERROR_TITLE = "AD Export Tool Error";
        public const string LOG_FILENAME = "ADExporterLog.html";

        public const string HELP_URL = @"http://community.vendor.example/documentation/classroom-orchestrator/active-directory-export-tool/";

        public const string ALL_OUS_TEXT = "All OUs";


        // NOTE: Search filters can have UCS characters

        // Default User search filter
        public const string SEARCH_FILTER_USERS_DEFAULT = @"(&(objectClass=user)(objectCategory=person))";
        /// <summary>
        /// The groups filter tests objectCategory only, while the users filter requires both a user
        /// class and a person category.
        /// </summary>
        public const string SEARCH_FILTER_GROUPS_DEFAULT = @"(objectCategory=group)";
        /// <summary>
        /// An entry is picked up if it passes the users filter (a user class and a person category)
        /// or is a group.
        /// </summary>
        public const string SEARCH_FILTER_BOTH_DEFAULT = @"(|(&(objectClass=user)(objectCategory=person))(objectCategory=group))";
    }
}
