/*
 * Holds one static lock object that serializes LogMessage across all CHtmlLog instances in the
 * process.
 */
namespace HtmlLogging
{
    class _Lock
    {
        public static readonly object m_lock = new object();
    }
}
