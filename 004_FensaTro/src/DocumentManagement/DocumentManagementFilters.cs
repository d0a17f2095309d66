/*
 * Plain data-contract classes for document records, with no logic of their own. Each class is
 * marked [DataContract] and each property [DataMember], so DataContractSerializer reads and writes
 * every property by its own name. Doc_Type pairs an Int64 type key with a path and a virtual URL.
 * Document describes one uploaded file, and PatchDocument pairs a patch with a file name.
 */
namespace FensaTro.DocumentManagement
{
    using System;
    using System.Runtime.Serialization;
    
    // FILTERS

    [DataContract]
    public class Doc_Type
    {
        /// <summary>
        /// Gets or Sets Ref Type
        /// </summary>
        [DataMember]
        public Int64 Ref_Type { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets Path
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Gets or Sets Virtual URL
        /// </summary>
        [DataMember]
        public string Virtual_URL { get; set; }

    }

    #region [ DOCUMENT ]

    /// <summary>
    /// Upload_Date is kept as a string, so nothing here parses or checks its format, and any text
    /// passes through serialization unchanged.
    /// </summary>
    [DataContract]
    public class Document
    {        
        /// <summary>
        /// Gets or Sets SrNo
        /// </summary>
        [DataMember]
        public int Sr_No { get; set; }

        /// <summary>
        /// Entity_Type and Entity_Id form a pair. Neither [DataMember] sets IsRequired, so a value
        /// missing from incoming data deserializes as 0.
        /// </summary>
        [DataMember]
        public int Entity_Type { get; set; }

        [DataMember]
        public int Entity_Id { get; set; }

        [DataMember]
        public string Remark { get; set; }

        /// <summary>
        /// Original_File_Name, Uploaded_File_Name and File_Name are three separate strings, and
        /// nothing in this class keeps them consistent.
        /// </summary>
        [DataMember]
        public string Original_File_Name { get; set; }

        [DataMember]
        public string Uploaded_File_Name { get; set; }

        [DataMember]
        public string Upload_Date { get; set; }

        [DataMember]
        public string Uploaded_By { get; set; }

        /// <summary>
        /// Status is a bare int code, so its meaning lives entirely with the code that reads it.
        /// </summary>
        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string Document_Type { get; set; }

        [DataMember]
        public string Email_SMS_Msg { get; set; }

        [DataMember]
        public string File_Name { get; set; }

        [DataMember]
        public string Virtual_URL { get; set; }

        [DataMember]
        public int Comment_ID { get; set; }
    }

    #endregion

    #region [ PATCH DOC ]

    /// <summary>
    /// Pairs a patch's numeric id and name with a file name, numbered by Sr_No like Document.
    /// </summary>
    [DataContract]
    public class PatchDocument
    {
        /// <summary>
        /// SrNo
        /// </summary>
        [DataMember]
        public int Sr_No { get; set; }

        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public string Patch_Name { get; set; }
        
        [DataMember]
        public string File_Name { get; set; }

    }

    #endregion
}
