/*
 * Plain holder for one GetItemStateInfo result: the reply state code, the full overlay icon path
 * and the decoded reply body.
 */
namespace Renlenia.NamespaceExt.NamedPipe
{
    public class ObjectStateInfo
    {
        private int objectState;
        private string overlayIcon;
        private string payload;

        public ObjectStateInfo()
        {

        }

        public int ObjectState
        {
            get
            {
                return this.objectState;
            }

            set
            {
                this.objectState = value;
            }
        }

        /// <summary>
        /// Stays null when the state has no overlay or no path was given.
        /// </summary>
        public string OverlayIcon
        {
            get
            {
                return this.overlayIcon;
            }

            set
            {
                this.overlayIcon = value;
            }
        }

        /// <summary>
        /// Null unless the reply carried a non-empty body.
        /// </summary>
        public string Payload
        {
            get
            {
                return this.payload;
            }

            set
            {
                this.payload = value;
            }
        }
    }
}
