/*
 * Pairs a subject with a counter that starts at zero and can only grow, by one for each
 * IncrementCounter call, since Count has no setter.
 */
namespace BulkLoader
{
    /// <summary>
    /// Summary description for cDupCount.
    /// </summary>
    public class cDupCount
    {
        string m_sSubject = "";
        int m_lDupCount = 0;

        public string Subject
        {
            set { m_sSubject = value; }
            get { return m_sSubject; }
        }
        public int Count
        {
            get { return m_lDupCount; }
        }
        public void IncrementCounter()
        {
            m_lDupCount++;
        }
    }
}
