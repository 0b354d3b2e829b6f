// Stand-in for the Helpshift SDK's Helpshift.HelpshiftInboxMessage (a message of the in-app inbox).
namespace Helpshift
{
    public class HelpshiftInboxMessage
    {
        public string Identifier;
        public string Title;
        public string Body;
        public bool Seen;
    }
}
