/*
 * When a module is deleted, removes its store data by module id and its content metadata by module
 * guid.
 */
using System;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Business;
using eStore.Business;


namespace eStore
{
	public class eStoreContentDeleteHandler : mojoPortal.Business.WebHelpers.ContentDeleteHandlerProvider
	{
		public eStoreContentDeleteHandler() { }

		public override void DeleteContent(int moduleId, Guid moduleGuid)
		{
            Store.DeleteByModule(moduleId);
            ContentMetaRespository meta = new ContentMetaRespository();
            meta.DeleteByModule(moduleGuid);
		}
	}
}
