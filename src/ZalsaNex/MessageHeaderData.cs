namespace ZalsaNex
{
    using System;

    /// <summary>
    /// The MessageHeaderData class holds the many data items that are sent
    /// with the commands between the originator and the receiver.
    /// Many of the items are used in this class and are required for some message transmitions, not all.
    /// </summary>
    public class MessageHeaderData
    {

        ///----------------------------------------------------------------------
        ////////////////////////     PUBLIC FIELDS     ////////////////////////
        ///----------------------------------------------------------------------

        public Int16 MessageCheckPattern;
        /// <summary>
        /// This is a plain holder for header values, not a BaseMessage, and all of its fields are
        /// public.
        /// </summary>
        public Int32 MessageLength;
        public DraneRenRemoteCmd CommandId;
        public ApplicationEndpoint SourceEndpoint;
        public ApplicationEndpoint DestinationEndpoint;
        public Boolean IsXml;



        /// <summary>
        /// Init overwrites all six fields, so an existing instance can be refilled for another
        /// header.
        /// </summary>
        public void Init(Int16 msgCheckPattern, Int32 msgLength, DraneRenRemoteCmd cmdId,
                          ApplicationEndpoint srcEndpoint, ApplicationEndpoint dstEndpoint, Boolean isXml)
        {
            this.MessageCheckPattern = msgCheckPattern;
            this.MessageLength = msgLength;
            this.CommandId = cmdId;
			this.SourceEndpoint = srcEndpoint;
			this.DestinationEndpoint = dstEndpoint;
			this.IsXml = isXml;
        }

        ///----------------------------------------------------------------------
        //////////////////////////     CONSTRUCTORS     ////////////////////////
        ///----------------------------------------------------------------------
        public MessageHeaderData(Int16 msgCheckPattern, Int32 msgLength, DraneRenRemoteCmd cmdId,
                            ApplicationEndpoint srcEndpoint, ApplicationEndpoint dstEndpoint, Boolean isXml)
        {
            // The constructor delegates to Init so both paths assign the fields identically. There
            // is no parameterless constructor, so every header starts fully specified.
            this.Init(msgCheckPattern, msgLength, cmdId, srcEndpoint, dstEndpoint, isXml);
        }
    }
}
