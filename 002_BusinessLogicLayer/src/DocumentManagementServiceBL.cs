/*
 * Forwards document requests unchanged to a DocumentManagementServiceDL instance that each object
 * creates in its constructor and keeps for its lifetime. The read methods take a reference id and
 * reference type pair and return the data layer's lists as they are. The save and remove calls
 * pass their objects through and return the data layer's string or int result without checking it.
 */
using DataAccessLayer;
using FensaTro.DocumentManagement;
using System.Collections.Generic;

namespace BusinessLogicLayer
{
    public class DocumentManagementServiceBL
    {
        #region Declaration
        private DataAccessLayer.DocumentManagementServiceDL objDocumentManagementServiceDL;
        #endregion
        #region Constructor

        public DocumentManagementServiceBL()
        {
            objDocumentManagementServiceDL = new DataAccessLayer.DocumentManagementServiceDL();
        }
        #endregion

        public List<Document> getPatchDocuments(int Ref_Id, int Ref_Type)
        {
            return objDocumentManagementServiceDL.getPatchDocuments(Ref_Id, Ref_Type);
        }

        public List<Document> GetDocumentDetails(int Ref_Id, int Ref_Type)
        {
            return objDocumentManagementServiceDL.GetDocumentDetails(Ref_Id, Ref_Type);
        }

        public string SaveDocument(Document objDoc, string ClientIPAddress)
        {
            return objDocumentManagementServiceDL.SaveDocument(objDoc, ClientIPAddress);
        }

        /// <summary>
        /// Both removal methods hand the whole filter object to the data layer, and no field is
        /// checked or set here.
        /// </summary>
        public int RemoveDocument(FensaTro.DocumentManagement.Document objFilter)
        {
            return objDocumentManagementServiceDL.RemoveDocument(objFilter); ;
        }

        public int RemovePatchDocument(FensaTro.DocumentManagement.PatchDocument objFilter)
        {
            return objDocumentManagementServiceDL.RemovePatchDocument(objFilter);
        }
    }
}
