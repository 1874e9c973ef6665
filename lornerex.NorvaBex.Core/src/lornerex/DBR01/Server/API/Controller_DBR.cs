/*
 * Publishes each API endpoint as a public static bbHttpMethod field, typed by its request and
 * response classes and built from the member of the same name on Controller_DBRDefine.INSTANCE.
 * Static field initializers run in declaration order when the class is first touched, so INSTANCE
 * must already be usable at that moment. The fields are not readonly, so reassigning one changes
 * the endpoint that every later caller sees.
 */
using lornerex.App.Web;

namespace lornerex.DBR01.Server.API
{
	// WELMERIO DATA REFRESHER APP
	// 설정 편집 앱(DBR00) - DBR01UI 서버 간 HTTP API 인터페이스
	public static class Controller_DBR
	{
		/// <summary>
		/// The Admin endpoints come first, and each field's generic arguments name the request and
		/// response classes that go with that endpoint.
		/// </summary>
		public static bbHttpMethod<Admin_GetConfig_Request,         Admin_GetConfig_Response> Admin_GetConfig = new bbHttpMethod<Admin_GetConfig_Request, Admin_GetConfig_Response>(Controller_DBRDefine.INSTANCE.Admin_GetConfig);
		public static bbHttpMethod<Admin_SetConfig_Request,         Admin_SetConfig_Response> Admin_SetConfig = new bbHttpMethod<Admin_SetConfig_Request, Admin_SetConfig_Response>(Controller_DBRDefine.INSTANCE.Admin_SetConfig);
		public static bbHttpMethod<Company_GetInfo_Request,         Company_GetInfo_Response> Company_GetInfo = new bbHttpMethod<Company_GetInfo_Request, Company_GetInfo_Response>(Controller_DBRDefine.INSTANCE.Company_GetInfo);
		// 차량 값 조회, 쓰기 함
		public static bbHttpMethod<Company_GetFile_Request,         Company_GetFile_Response> Company_GetFile = new bbHttpMethod<Company_GetFile_Request, Company_GetFile_Response>(Controller_DBRDefine.INSTANCE.Company_GetFile);
		/// <summary>
		/// Company_Read and Company_Write pair with their own request and response classes, which
		/// are separate from the Service_ variants below.
		/// </summary>
		public static bbHttpMethod<Company_Read_Request,            Company_Read_Response>    Company_Read    = new bbHttpMethod<Company_Read_Request,    Company_Read_Response>   (Controller_DBRDefine.INSTANCE.Company_Read);
		public static bbHttpMethod<Company_Write_Request,           Company_Write_Response>   Company_Write   = new bbHttpMethod<Company_Write_Request,   Company_Write_Response>  (Controller_DBRDefine.INSTANCE.Company_Write);
		// 스마트 카드 조작
		public static bbHttpMethod<Service_Read_Request, Service_Read_Response>  Service_Read  = new bbHttpMethod<Service_Read_Request, Service_Read_Response> (Controller_DBRDefine.INSTANCE.Service_Read);
		/// <summary>
		/// Service_Write_Response declares no members, so a write reports back only through what
		/// bbHttpAPIResponse itself carries.
		/// </summary>
		public static bbHttpMethod<Service_Write_Request, Service_Write_Response>  Service_Write  = new bbHttpMethod<Service_Write_Request, Service_Write_Response> (Controller_DBRDefine.INSTANCE.Service_Write);
		/// <summary>
		/// Service_GetCompanyInfo's response flattens one vehicle's fields into single properties
		/// instead of returning a list of vehicles.
		/// </summary>
		public static bbHttpMethod<Service_GetCompanyInfo_Request, Service_GetCompanyInfo_Response> Service_GetCompanyInfo		= new bbHttpMethod<Service_GetCompanyInfo_Request, Service_GetCompanyInfo_Response> (Controller_DBRDefine.INSTANCE.Service_GetCompanyInfo);
		// 펌웨어 업로드
		public static bbHttpMethod<Service_UploadFirmware_Request, Service_UploadFirmware_Response> Service_UploadFirmware = new bbHttpMethod<Service_UploadFirmware_Request, Service_UploadFirmware_Response> (Controller_DBRDefine.INSTANCE.Service_UploadFirmware);
		// 펌웨어 조회
		public static bbHttpMethod<Service_ListFirmware_Request, Service_ListFirmware_Response> Service_ListFirmware = new bbHttpMethod<Service_ListFirmware_Request, Service_ListFirmware_Response> (Controller_DBRDefine.INSTANCE.Service_ListFirmware);
		// 펌웨어 삭제
		public static bbHttpMethod<Service_RemoveFirmware_Request, Service_RemoveFirmware_Response> Service_RemoveFirmware = new bbHttpMethod<Service_RemoveFirmware_Request, Service_RemoveFirmware_Response>(Controller_DBRDefine.INSTANCE.Service_RemoveFirmware);
	}
}
