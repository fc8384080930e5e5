using System;

namespace PSTViewer
{
    /// <summary>
    /// Base class for a pst-message.
    /// </summary>
    public class PstMessage : IComparable
    {
        //
        // types of messages supported
        //
        public enum MESSAGETYPE
        {
            MAIL,
            CONTACT,
            APPOINTMENT
        }

        //
        // type of message
        //
        protected MESSAGETYPE type;

        //
        // common variables
        //
        protected static System.Random _randomizer = new System.Random(1);
        /// <summary>
        /// Ids count from 1 across all message types and give every instance a unique creation
        /// order.
        /// </summary>
        protected static int _nextId = 1;

        // Even though only needed by some classes.
        // Added here, because MainForm require CompareTo function
        protected int _id = _nextId++;

        /// <summary>
        /// Init the instance.
        /// </summary>
        public PstMessage(MESSAGETYPE t)
        {
            type = t;
        }

        /// <summary>
        /// Return type of message.
        /// </summary>
        public MESSAGETYPE GetMessageType()
        {
            return type;
        }

        /// <summary>
        /// Compare two pst-messages.
        /// </summary>
        public int CompareTo(object obj)
        {
            PstMessage o = obj as PstMessage;
            // Anything that is not a PstMessage, including null, sorts before this message.
            if (o == null)
                return -1;
            // Sorting follows creation order, so a message made earlier sorts first.
            return this._id - o._id;
        }
    } // End of class 
} // End of namespace PSTViewer
