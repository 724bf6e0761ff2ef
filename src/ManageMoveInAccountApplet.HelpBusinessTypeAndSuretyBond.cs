using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.UI.Web.Controls;
using Button = Welririx.UI.Web.Controls.Button;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CRM;

namespace Welririx.Billing
{
	/// <summary>
	/// ManageMoveInAccountApplet.
	/// </summary>
	public partial class ManageMoveInAccountApplet : Welririx.UI.Web.ChildVisualApplet
	{
		#region Methods

		/// <summary>
		/// DisplayMessages.
		/// </summary>
		/// <param name="p_sMsgID"></param>
		/// <param name="p_sControlID"></param>
		private Result DisplayMessage(string p_sMsgID, string p_sControlID)
		{
			Result res = Result.Success;
			// With no string resources available the method returns success without showing
			// anything.
			if (ServerApplication.Strings != null)
			{
				string sMsg = NullDefault.StringDefault;
				res += ServerApplication.Strings.LoadLocalString(out sMsg, this, p_sMsgID);
				// Only a non-empty loaded string is displayed; an empty or failed load falls
				// through to an error result.
				if (res.IsSuccess && sMsg != null && sMsg.Length > NullDefault.IntDefault)
				{
					// If this is a null string, use an acknowledge dialog instead.
					if(p_sControlID.Equals(NullDefault.StringDefault))
					{
						res += OpenMessageBox(sMsg,CmdShowMessageBox.MessageBoxType.Alert,"MoveInAccount",NullDefault.StringDefault,new Welririx.UI.Web.Events.EventDelegate(CloseMoveInWindow),CmdShowMessageBox.MessageBoxButton.Ok);
					}
					else
					{
						res += this.Page.AddCommand(new CmdSetValidationMsg(p_sControlID,sMsg));
					}
				}
				else
				{
					res += new Result(this, ResultCodesApplet.UNABLEToReadResourceFile, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
				}
			}
			return res;
		}

		/// <summary>
		/// this method creates ColorGroupArea
		/// </summary>
		/// <param name="p_sID">the ID of the colorgroup area</param>
		/// <param name="p_sTitle">the title of the group area</param>
		/// <param name="p_eTitleBarColor">the color of the title bar color</param>
		/// <param name="p_cgaServices">the ColorGroupArea created in this method</param> 
		private Result CreateColorGroupArea(string p_sID, string p_sTitle, ColorGroupArea.TitleBarColor p_eTitleBarColor, out ColorGroupArea p_cgaServices)
		{
			Result res = Result.Success;
			p_cgaServices = new ColorGroupArea();
			p_cgaServices.ID = p_sID;
			p_cgaServices.Title = p_sTitle;
			// An undefined title colour falls back to gray, so the service options never have to
			// supply one.
			if (p_eTitleBarColor == ColorGroupArea.TitleBarColor.Undefined)
			{
				p_eTitleBarColor = ColorGroupArea.TitleBarColor.Gray;
			}
			p_cgaServices.TitleColor = p_eTitleBarColor;
			p_cgaServices.BorderStyle = BorderStyle.Groove;
			p_cgaServices.Width = 790;
			p_cgaServices.BorderWidth = 0;
			p_cgaServices.FollowsRightEdge = true;
			p_cgaServices.DebugShowTableLines = false;
			p_cgaServices.HeaderButtonOffset = 2;
			p_cgaServices.HeaderButtonStrings = "btLearnMore";
			p_cgaServices.Style.Add("Position","relative");
			p_cgaServices.Style.Add("Left","28px");
			p_cgaServices.CssClass = "MoveInAccountPageColorGroupArea";
			return res;
		}
		
		/// <summary>
		/// this method creates Button
		/// </summary>
		/// <param name="p_sID">the ID of the button</param>
		/// <param name="p_sText">the text of the button</param>
		/// <param name="p_sRuleId">the Rule ID of the button</param>
		/// <param name="p_bValidatePageControls">as to whether it validates the page Controls</param>
		/// <param name="p_sLeftPixs">the paramater which indicates the left position of the button</param>
		/// <param name="p_sDownImageUrl">the URL of the down Image</param>
		/// <param name="p_sOverImageUrl">the URL of the mouse-over Image</param>
		/// <param name="p_sUpImageUrl">the URL of the up Image</param>
		/// <param name="p_sToolTip">the Tool tip</param>
		/// <param name="p_btServices">the Button created in this method</param>
		private Result CreateButton (string p_sID,string p_sText,string p_sRuleId,bool p_bValidatePageControls,
			string p_sLeftPixs, string p_sDownImageUrl,string p_sOverImageUrl,string p_sUpImageUrl,
			string p_sToolTip,out Button p_btServices)
		{
			Result res = Result.Success;
			p_btServices = new Button();
			p_btServices.ID = p_sID;
			p_btServices.ButtonText = p_sText;
			p_btServices.ClickRuleId = p_sRuleId;
			p_btServices.ValidatesPageControls = p_bValidatePageControls;
			p_btServices.Style["Left"] = p_sLeftPixs;
			p_btServices.DownImageUrl = p_sDownImageUrl;
			p_btServices.OverImageUrl = p_sOverImageUrl;
			p_btServices.UpImageUrl = p_sUpImageUrl;
			p_btServices.ToolTip = p_sToolTip;
			return res;
		}

		/// <summary>
		/// This method creates UserControlContainer.
		/// </summary>
		/// <param name="p_ID">ID of the UserControlContainer.</param>
		/// <param name="p_Width">Width of the UserControlContainer.</param>
		/// <param name="p_Height">Height of the UserControlContainer.</param>
		/// <param name="p_ResizeToContent">Boolean to resize to the content.</param>
		/// <param name="p_FollowsRightEdge">Boolean indicating if it follow the right edge.</param>
		/// <param name="p_left">Left position of the UserControlContainer.</param>
		private UserControlContainer CreateUserControl(string p_ID,int p_Width, int p_Height, bool p_ResizeToContent, 
			 bool p_FollowsRightEdge, string p_left)
		{	
			UserControlContainer uccUserControl = new UserControlContainer();
			
			uccUserControl.Style[m_POSITIONStyle] = "relative";
			uccUserControl.ID = p_ID;
			uccUserControl.Width = p_Width;
			uccUserControl.Height = p_Height;
			uccUserControl.ResizesToContent = p_ResizeToContent;
			uccUserControl.FollowsBottomEdge = false;
			uccUserControl.FollowsRightEdge = p_FollowsRightEdge;
			uccUserControl.Style[m_LEFTStyle] = p_left;
			
			return uccUserControl;
		}

		#region Knowledgebase

		/// <summary>
		/// This is a method invoked when clicks on help link.
		/// </summary>
		public Result OnClickHelpLink()
		{
			Result res = Result.Success;

			// The source control ID is split on '_' and its last segment is taken as the
			// knowledge-base key, so "btHelp_42" gives 42. An ID without '_' yields the whole ID,
			// and a non-numeric tail is left to Converter.CastToInt.
			string sSourceID = this.VContext.SourceID;
			char [] cDelimiter = new char[]{'_'};
			string [] sIdParts = sSourceID.Split(cDelimiter);
			int iKnowledgeBaseKey = Converter.CastToInt(sIdParts[sIdParts.Length - 1]);

			// Keys 0 and 1 are both skipped here, so a failed or empty cast never opens a help
			// window.
			if (iKnowledgeBaseKey != 1 && iKnowledgeBaseKey != 0)
			{
				res += DisplayKnowledgebaseDetails(iKnowledgeBaseKey);
			}

			return res;
		}

		/// <summary>
		/// This is an overloaded method invoked when click on the help link with a knowledgebasekey.
		/// </summary>
		/// <param name="p_sKnowledgeBaseKey"></param>
		/// <returns></returns>
		public Result OnClickHelpLink(string p_sKnowledgeBaseKey)
		{
			Result res = Result.Success;

			int iKnowledgeBaseKey = Converter.CastToInt(p_sKnowledgeBaseKey);

			// Unlike the parameterless overload, this overload only skips key 1, so a key of 0
			// still goes on to a lookup.
			if ((iKnowledgeBaseKey != 1))
			{
				res += DisplayKnowledgebaseDetails(iKnowledgeBaseKey);
			}

			return res;
		}

		/// <summary>
		/// This is a method to display knowledgebase details.
		/// </summary>
		/// <param name="p_iKnowledgeBaseKey"></param>
		private Result DisplayKnowledgebaseDetails(int p_iKnowledgeBaseKey)
		{
			Result res = Result.Success;

			IKnowledgeBase objKnowledgeBase = NewComponent(m_KNOWLEDGEBASEMoniker, CurrentUser) as IKnowledgeBase;

			if(objKnowledgeBase != null)
			{
				objKnowledgeBase.KnowledgeBaseKey = p_iKnowledgeBaseKey;
				res += objKnowledgeBase.LoadByKey();

				if(res.IsSuccess)
				{
					// A successful load can still report no data, so that case is checked
					// separately and turned into a warning instead of opening an empty link.
					if (!res.IsNoDataFound)
					{
						res += OpenKnowledgeBaseHelpLink(ref objKnowledgeBase);
					}
					else
					{
						res += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Warning, "No data found for knowledgebase in DisplayKnowledgebaseDetails().");
					}
				}
				else
				{
					res += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Warning, "Load failed for knowledgebase in DisplayKnowledgebaseDetails().");
				}
			}
			else
			{
				res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Warning, "Null component for KnowledgeBase in DisplayKnowledgebaseDetails().");
			}
			return res;
		}

		/// <summary>
		/// This is a method to open a knowledge base help link.
		/// </summary>
		/// <param name="p_objKnowledgeBase"></param>
		/// <returns></returns>
		private Result OpenKnowledgeBaseHelpLink(ref IKnowledgeBase p_objKnowledgeBase)
		{
			Result res = Result.Success;

			switch (p_objKnowledgeBase.Type)
			{
				case Welririx.CRM.Type.BrowserWindow:
					res +=  OpenBrowserWindow(p_objKnowledgeBase.AttachedData);
					break;
				case Welririx.CRM.Type.Document:
				case Welririx.CRM.Type.File:
					// Document and file paths are trimmed and their backslashes turned into
					// forward slashes, so "docs\\a.pdf" opens as "docs/a.pdf" in the browser.
					res +=  OpenBrowserWindow(p_objKnowledgeBase.AttachedData.Trim().Replace("\\","/"));
					break;
				case Welririx.CRM.Type.InformationWindow:
					// The filtered text is written back onto the component before display; this is
					// why the component is passed by ref.
					p_objKnowledgeBase.Text = p_objKnowledgeBase.GetFilteredText();
					res += OpenTextWindow(p_objKnowledgeBase.Text);
					break;
				// Any other knowledge-base type does nothing and still returns success.
				default:
					break;
			}

			return res;
		}

		/// <summary>
		/// this method Opens help link in a browser window.
		/// </summary>
		/// <param name="p_sKnowledgeBaseURL"></param>
		private Result OpenBrowserWindow(string p_sKnowledgeBaseURL)
		{
			Result res = Result.Success;
			res += Page.AddCommand(new CmdOpenChildBrowser(p_sKnowledgeBaseURL,m_MOVEINACCOUNTHeight,600));
			return res;
		}

		/// <summary>
		/// this method opens the Knowledge Base Help inforamtion window
		/// </summary>
		private Result OpenTextWindow(string p_sKnowledgeBaseText)
		{
			Result res = Result.Success;
			res += OpenMessageBox(p_sKnowledgeBaseText, CmdShowMessageBox.MessageBoxType.Information, m_MOVEINACCOUNTHeight, 600, true, m_MOVEINACCOUNTPageTitle, NullDefault.StringDefault);
			return res;
		}

		#endregion Knowledgebase

		#region BusinessTypeServiceSection

		/// <summary>
		/// this method gets the Business type service for Account
		/// </summary>
		/// <param name="p_objAccountServices">AccountService component</param>
		private Result GetBusinessTypeServices(IAccountServiceCollection p_objAccountServices)
		{
			Result res = Result.Success;

			IAccount objAccount = NewComponent(m_ACCOUNTMoniker, CurrentUser) as IAccount;
			IAccount objCurrentAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
			IAccountCollection objAccountCollection = NewComponent(m_ACCOUNTSMoniker,CurrentUser) as IAccountCollection;
			if(objAccount != null && objAccountCollection != null && objCurrentAccount != null)
			{		
				// The lookup runs only when the current account has a business type code; with an
				// empty code the collection stays empty and no services are rendered.
				if (objCurrentAccount.BusinessType.Code.Trim() != NullDefault.StringDefault)
				{
					res += objAccountCollection.LoadAccountForBusinessType(objCurrentAccount.Address.AddressKey,objCurrentAccount.BusinessType.Code);
					if(res.IsSuccess && objAccountCollection.Count > 0)
					{	
						// Only the first account returned for the address and business type is
						// used as the template for the services.
						res += objAccount.CopyFrom(objAccountCollection[0]);
						// Services are fetched only for TENANT or OWNER occupants; any other value
						// leaves the collection empty without an error.
						if (res.IsSuccess && (objCurrentAccount.Occupant == "TENANT"  ||  objCurrentAccount.Occupant == "OWNER"))
						{
							res += p_objAccountServices.GetAccountBasedServices(objAccount,objCurrentAccount.Occupant);
						}
					}
				}
			}
			else
			{
				res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Warning,"Account or AccountCollection component is NULL in RenderBusinessTypeServicesSection().");
			}

			return res;
		}
		
		/// <summary>
		/// this method renders the section which contains the BusinessType Service details
		/// </summary>
		private Result RenderBusinessTypeServicesSection(ref int p_iGroupAreaCount, ref bool p_AccountServicesFound)
		{
			Result res = Result.Success;
			IAccountServiceCollection objAccountServices = CompList.GetByID(m_ACCOUNTSERVICES) as IAccountServiceCollection;
			if (objAccountServices != null)
			{	
				// The shared services collection is cleared first, so services from an earlier
				// business type do not carry over into this render.
				res += objAccountServices.Clear();
				//load business type services
				if (res.IsSuccess)
				{
					res += GetBusinessTypeServices(objAccountServices);
				}

				if (res.IsSuccess && objAccountServices.Count > 0)
				{
					p_AccountServicesFound = true;
					res += RenderBusinessTypeServices(objAccountServices,ref p_iGroupAreaCount);
				}
			}
			return res;
		}
		
		/// <summary>
		/// This method renders the bussiness Type services
		/// </summary>
		/// <param name="p_objAccountServices"></param>
		/// <param name="p_iGroupAreaCount"></param>
		/// <returns></returns>
		private Result RenderBusinessTypeServices(IAccountServiceCollection p_objAccountServices,ref int p_iGroupAreaCount)
		{
			Result res = Result.Success;
			// The counter is raised before the lookup, so the first call looks for the group area
			// with suffix 1. The caller's count moves on even when that area is missing.
			p_iGroupAreaCount = p_iGroupAreaCount + 1;
			GroupArea gaServices = FindControl(m_MOVEINOWNERGroupArea + p_iGroupAreaCount) as GroupArea;
			if(gaServices != null)
			{	
				int iLastTTControl = NullDefault.IntDefault;
				string sTTText = NullDefault.StringDefault;
				// Controls left over from an earlier render are removed before the dynamic GUI
				// rebuilds the section.
				gaServices.Controls.Clear();


				DynamicGUI dgServicesCollArea = new DynamicGUI(gaServices);
				dgServicesCollArea.SetToDefaultParent();

				res += dgServicesCollArea.AddTextTemplate("ttBusinessTypeServices", NullDefault.StringDefault , 760, false, 0, 0);

				if(res.IsSuccess)
				{
					// With an index of 0 and an empty start, the template text becomes "{0}", a
					// placeholder for the first control added under it.
					sTTText += "{" + iLastTTControl + "}";
					res += dgServicesCollArea.SetTextTemplateText("ttBusinessTypeServices", sTTText);
					if(res.IsSuccess)
					{
						dgServicesCollArea.SetParent("ttBusinessTypeServices");
						res += dgServicesCollArea.AddLabel("BusinessTypeServicesTitle","<B>BUSINESS TYPE SERVICES</B>", NullDefault.StringDefault,true);
					}
				}
				
				if(res.IsSuccess)
				{
					foreach(IAccountService objAccountService in p_objAccountServices)
					{
						string sServiceDefinition = objAccountService.ServiceOptions.ServiceDefinition.Service;
						ColorGroupArea cgaServicesCollArea = null;
						res += CreateColorGroupArea("cgaBusinessTypeServices"+objAccountService.AccountServiceKey,sServiceDefinition,
							(ColorGroupArea.TitleBarColor)objAccountService.ServiceOptions.TitleBarColor,out cgaServicesCollArea);
						if(res.IsSuccess)
						{
							// The Learn More button is added only for keys above 1, which matches
							// the keys the click handlers ignore. Its rule parameter carries the
							// key as a string into OnClickHelpLink(string).
							if (objAccountService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey > 1)
							{
								Button btLearnMoreBtn = null;
								res += CreateButton("btBusinessTypeServicesLearnMore" + objAccountService.AccountServiceKey,NullDefault.StringDefault,"OnClickHelpLink",false,NullDefault.StringDefault,"Billing\\Account\\Move In Account\\LearnMore.gif","Billing\\Account\\Move In Account\\LearnMore_mouseover.gif","Billing\\Account\\Move In Account\\LearnMore.gif","Learn More Help Link on this Service" ,out btLearnMoreBtn);
								btLearnMoreBtn.ServerRuleParameter = Converter.CastToString(objAccountService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey);

								cgaServicesCollArea.PositionedControls.Add(btLearnMoreBtn);
								// The header button is registered by the same ID given to the
								// button above; the two strings must stay identical or the header
								// will not find it.
								cgaServicesCollArea.HeaderButtons.Add("btBusinessTypeServicesLearnMore" + objAccountService.AccountServiceKey);
							}
							if(res.IsSuccess)
							{
								// Each service area is added at the default parent level, then
								// later controls are parented to that service's own area.
								dgServicesCollArea.SetToDefaultParent();
								res += dgServicesCollArea.AddColorGroupArea(cgaServicesCollArea);

								dgServicesCollArea.SetParent("cgaBusinessTypeServices"+objAccountService.AccountServiceKey);

								string sServicesCollAreaParentID = "cgaBusinessTypeServices"+objAccountService.AccountServiceKey;
								
								if (objAccountService.ServiceOptions.MoveInNotes != NullDefault.StringDefault)
								{
									res += dgServicesCollArea.AddLabel("lblBusinessTypeMoveInNote" + objAccountService.AccountServiceKey,
										objAccountService.ServiceOptions.MoveInNotes + "<BR>",true,
										"Move In Note for Service Option",
										NullDefault.StringDefault,true, 760, 0, 0);
								}
								// Only optional services get a Decline/Sign up pair. Both radio
								// buttons share the group "ServiceFiled" plus the account service
								// key, and Decline starts out checked.
								if(objAccountService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional))
								{
									if(res.IsSuccess)
									{
										res += dgServicesCollArea.AddRadioButton("rbServiceDecline" + objAccountService.AccountServiceKey,"Decline",100,true,NullDefault.StringDefault,"ServiceFiled" + objAccountService.AccountServiceKey,DynamicGUI.ControlAlignment.Left,true);
									}
									if(res.IsSuccess)
									{
										res += dgServicesCollArea.AddRadioButton("rbServiceSignup" + objAccountService.AccountServiceKey,"Sign up",100,false,NullDefault.StringDefault,"ServiceFiled" + objAccountService.AccountServiceKey,DynamicGUI.ControlAlignment.Left,true);
									}
								}

								if(res.IsSuccess)
								{
									res += LoadAccountServiceFields(objAccountService,dgServicesCollArea,sServicesCollAreaParentID);
									// Parenting is reset after the field loader runs, so the
									// quantity and garbage sections land in this service's area.
									dgServicesCollArea.SetParent("cgaBusinessTypeServices"+objAccountService.AccountServiceKey);
								}
								
								// account quantity service

								if(res.IsSuccess)
								{
									dgServicesCollArea.SetParent("cgaBusinessTypeServices"+objAccountService.AccountServiceKey);
									res += LoadAccountQuantityService(objAccountService,dgServicesCollArea);
								}
								
								// account garbage service
								if(res.IsSuccess)
								{
									dgServicesCollArea.SetParent("cgaBusinessTypeServices"+objAccountService.AccountServiceKey);
									res += LoadAccountGarbageService(objAccountService,dgServicesCollArea);
								}
							}
						}
					}
				}
			}
			return res;
		}

		/// <summary>
		/// this method loads the Field value of Account
		/// </summary>
		/// <param name="p_objAccountService">AccountService component</param>
		private Result LoadAccountServiceFields(IAccountService p_objAccountService,DynamicGUI p_dgServices,string p_sParentid)
		{
			Result res = Result.Success;

			// load service field 1
			if (p_objAccountService.ServiceOptions.ServiceField1.ServiceFieldKey > 1 
				&& p_objAccountService.ServiceOptions.ServiceField1.MoveInPrompt != NullDefault.StringDefault
				&& res.IsSuccess)
			{
				res += LoadServiceField(p_objAccountService.ServiceOptions.ServiceField1,p_dgServices,p_sParentid);
			}
			// load service field 2
			if (p_objAccountService.ServiceOptions.ServiceField2.ServiceFieldKey > 1 
				&& p_objAccountService.ServiceOptions.ServiceField2.MoveInPrompt != NullDefault.StringDefault
				&& res.IsSuccess)
			{
				res += LoadServiceField(p_objAccountService.ServiceOptions.ServiceField2,p_dgServices,p_sParentid);
			}
			// load service field 3
			if (p_objAccountService.ServiceOptions.ServiceField3.ServiceFieldKey > 1 
				&& p_objAccountService.ServiceOptions.ServiceField3.MoveInPrompt != NullDefault.StringDefault
				&& res.IsSuccess)
			{
				res += LoadServiceField(p_objAccountService.ServiceOptions.ServiceField3,p_dgServices,p_sParentid);
			}	
			return res;
		}
		
		/// <summary>
		/// this method loads the Account Quantity Service data
		/// </summary>
		/// <param name="p_objAccountService">AccountService component</param>
		private Result LoadAccountQuantityService (IAccountService p_objAccountService,DynamicGUI p_dgServices)
		{
			Result res = Result.Success;
			IQuantityFieldCollection objQuantityFieldsColl = NewComponent(m_QUANTITYFIELDMoniker, CurrentUser) as IQuantityFieldCollection;
			if(objQuantityFieldsColl != null)
			{
				objQuantityFieldsColl.ServiceOptions = p_objAccountService.ServiceOptions.ServiceOptionsKey;
				// Fields are loaded in ascending DisplayOrder so they appear in their configured
				// order.
				objQuantityFieldsColl.SetOrderBy("DisplayOrder",OrderByDirection.Ascending);
				res += objQuantityFieldsColl.Load();
				if (res.IsSuccess && !res.IsNoDataFound)
				{
					GroupArea gaServices = null;
					bool bLoadControlUsed = NullDefault.BoolDefault;
					foreach (IQuantityField objQuantityField in objQuantityFieldsColl)
					{
						if (objQuantityField.MoveInPrompt != NullDefault.StringDefault)
						{
							// The user control container and its view are created once per service
							// option, on the first field that has a prompt. Options with no
							// prompted fields add no container at all.
							if(bLoadControlUsed == NullDefault.BoolDefault)
							{
								UserControlContainer ucc = null;
								ucc = CreateUserControl("uccQuantityField" + p_objAccountService.ServiceOptions.ServiceOptionsKey,0,0,true,false,"0px");
								res += p_dgServices.AddUserContrlContainer(ucc);
								res += SwapView(GetDecoratedName(ucc.ClientID),PagePath + "/MoveInAccountServices.ascx");

								if(res.IsSuccess)
								{
									gaServices = FindControl("gaServices") as GroupArea;
									// The group area from the swapped-in view is renamed with the
									// service option key, so the next lookup of "gaServices" finds
									// a fresh copy rather than this one.
									gaServices.ID = "gaServices" + p_objAccountService.ServiceOptions.ServiceOptionsKey;
									gaServices.Controls.Clear();
								}
								
								bLoadControlUsed = true;
							}
							if(res.IsSuccess)
							{
								// Each field builds a new DynamicGUI over the same group area, so
								// the fields stack inside the one container.
								DynamicGUI dgQtyFields = new DynamicGUI(gaServices);
								dgQtyFields.SetToDefaultParent();
								res += LoadQuantityField(objQuantityField,dgQtyFields,p_objAccountService.ServiceOptions.ServiceOptionsKey);
							}
						}
					}
				}
			}
			else
			{
				res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Warning,"QuantityField Collection component is null in LoadQuantityService().");
			}
			return res;
		}
		
		/// <summary>
		/// this method loads the Account Garbage Service data
		/// </summary>
		/// <param name="p_objAccountService">AccountService component</param>
		private Result LoadAccountGarbageService (IAccountService p_objAccountService,DynamicGUI p_dgServices)
		{
			Result res = Result.Success;
			IGarbageFieldCollection objGarbageFieldsColl = NewComponent(m_GARBAGEFIELDMoniker, CurrentUser) as IGarbageFieldCollection;
			if(objGarbageFieldsColl != null)
			{
				objGarbageFieldsColl.ServiceOptions = p_objAccountService.ServiceOptions.ServiceOptionsKey;
				objGarbageFieldsColl.SetOrderBy("DisplayOrder",OrderByDirection.Ascending);
				res += objGarbageFieldsColl.Load();
				if (res.IsSuccess && !res.IsNoDataFound)
				{
					GroupArea gaServices = null;
					bool bLoadControlUsed = NullDefault.BoolDefault;
					foreach (IGarbageField objGarbageField in objGarbageFieldsColl)
					{
						if (objGarbageField.MoveInPrompt != NullDefault.StringDefault)
						{
							// The garbage section follows the same once-per-option container rule
							// as the quantity section, using its own container ID prefix.
							if(bLoadControlUsed == NullDefault.BoolDefault)
							{
								UserControlContainer ucc = null;
								ucc = CreateUserControl("uccGarbageField" + p_objAccountService.ServiceOptions.ServiceOptionsKey,0,0,true,false,"0px");
								res += p_dgServices.AddUserContrlContainer(ucc);
								res += SwapView(GetDecoratedName(ucc.ClientID),PagePath + "/MoveInAccountServices.ascx");

								if(res.IsSuccess)
								{
									gaServices = FindControl("gaServices") as GroupArea;
									gaServices.ID = "gaServices" + p_objAccountService.ServiceOptions.ServiceOptionsKey;
									gaServices.Controls.Clear();
								}
								
								bLoadControlUsed = true;
							}
							if(res.IsSuccess)
							{
								DynamicGUI dgGarbageFields = new DynamicGUI(gaServices);
								dgGarbageFields.SetToDefaultParent();
								res += LoadGarbageField(objGarbageField,dgGarbageFields,p_objAccountService.ServiceOptions.ServiceOptionsKey);
							}
						}
					}
				}
			}
			else
			{
				res += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Warning,"QuantityField Collection component is null in LoadGarbgeService().");
			}
			return res;
		}

		#endregion BusinessTypeServiceSection

		#region BusinessTypeSection

		/// <summary>
		/// this method renders the Business Type Section for move in Account
		/// </summary>
		private Result RenderBusinessTypeSection()
		{
			Result res = Result.Success;
			IAccount objAccount = CompList.GetByID(m_ACCOUNT) as IAccount;

			//if selected type is Owner invoke the method to load Owner data
			if (objAccount.Occupant == "OWNER")
			{
				//set invisible button to click owner link and invoke owner link
				//load all Owner data
				res += OnClickOwnerLinkOccupantPrompt();
			}
				//if selected type is Tenant invoke the method to load Tenant data
			else if (objAccount.Occupant == "TENANT")
			{
				//set invisible button to click Tenant link and invoke Tenant link
				//load all Tenant data
				res += OnClickTenantLinkOccupantPrompt();
			}
			return res;
		}

		/// <summary>
		/// this method invokes the Select Business Type Component and Displays the list of Business Type
		/// </summary>
		public Result OnClickBusinessTypePopup()
		{
			Result res = Result.Success;
			res += OpenGenericSearchWindow(new Welririx.UI.Web.Events.EventDelegate(OnBusinessTypePopupClose),true,true);
			return res;
		}

		/// <summary>
		/// this method sets the selected Business Type Code in the 'Business Type' Edit Box
		/// </summary>
		/// <param name="p_objGridState"></param>
		public Result OnBusinessTypePopupClose(params object[] p_objGridState)
		{
			Result res =  Result.Success;
			if (p_objGridState !=null && p_objGridState.Length > 0)
			{
				GridState objGridState = p_objGridState[0] as GridState;
				if (objGridState != null)
				{
					// Only the first selected row is used; its "Code" cell becomes the account's
					// business type.
					if (objGridState.SelectedRows.Count > 0)
					{
						//Définition of a Account component
						IAccount objCurrentAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
						//Check wheter the Account component is null
						if (objCurrentAccount != null)
						{
							string sBusinessTypeCode = NullDefault.StringDefault;		

							sBusinessTypeCode = Converter.CastToString(objGridState.SelectedRows[0].Cells.GetByInternalColumnID("Code").Value);

							//Check wheter the Business type code is different from the current Business type code
							if ((objCurrentAccount.BusinessType.Code)!= sBusinessTypeCode)
							{
								objCurrentAccount.BusinessType.Code = sBusinessTypeCode;

								res += SetControlValueContaining(GetDecoratedName(m_BUSINESSTYPEEditBox),objCurrentAccount.BusinessType.Code);
								if (res.IsSuccess)
								{
									res += RenderBusinessTypeSection();
								}
							}
						}
					}
				}
			}
			return res;
		}
		
		/// <summary>
		/// this method invokes the RenderBusinessTypeSection if the selection of BusinessType changes by text
		/// </summary>
		public Result OnTextChangeBusinessType()
		{
			Result res = Result.Success;	
			// The section is rendered first and the edit box is then reset to the account's code,
			// so the box shows the code held on the account.
			res += RenderBusinessTypeSection();
			if (res.IsSuccess)
			{
				IAccount objCurrentAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
				if (objCurrentAccount != null)
				{
					res += SetControlValueContaining(GetDecoratedName(m_BUSINESSTYPEEditBox),objCurrentAccount.BusinessType.Code);
				}
			}
			return res;
		}

		#endregion BusinessTypeSection

		#region Respone for SuretyBond

		/// <summary>
		/// opens Manage SuretyBondApplet
		/// </summary>
		public Result OnClickYesSuretyBond()
		{
			Result res = Result.Success;

			IAccount objAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
			if(objAccount != null)
			{
				//call SuretyBond Applet
				res += CallChildApplet("Welririx.Billing.ManageSuretyBondApplet", new Welririx.UI.Web.Events.EventDelegate(OnCloseSuretyBondApplet), objAccount.AccountKey, NullDefault.IntDefault);
			}
			else
			{
				res += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Warning,"Unable to create component in OnClickYesSuretyBond().");
			}
			return res;
		}

		/// <summary>
		/// gets the SuretyBond information
		/// </summary>
		public Result OnCloseSuretyBondApplet(params object[] p_objParams)
		{
			Result res = Result.Success;

			// The first parameter is taken as the surety bond key; closing with no parameters
			// changes nothing.
			if (p_objParams.Length > 0)
			{
				ISuretyBond objSuretyBond = NewComponent("Welririx.Billing.SuretyBond", CurrentUser) as ISuretyBond;
				if(objSuretyBond != null)
				{
					objSuretyBond.SuretyBondKey = Converter.CastToInt(p_objParams[0]);

					res += objSuretyBond.LoadByKey();

					if (res.IsSuccess)
					{
						// Property binding requires having a duplicate StateValue
						//   stored on the client.
						SaveStateValue(m_SVSURETYBOND, objSuretyBond);

						// For example, policy number "SB-100" shows as "Deposit waived due to
						// Surety Bond# SB-100".
						string sSuretyBondNumber = "Deposit waived due to Surety Bond# " + objSuretyBond.PolicyNumber;
						res += SetControlValue(GetDecoratedName("lblSuretyBondNumber"),sSuretyBondNumber);
					}
						
					// refresh UI

					//Label
					if(res.IsSuccess)
					{
						if(res.IsSuccess)
						{
							// The Yes/No label styling runs only when the bond was loaded and its
							// number shown, since each step checks the result gathered so far.
							res += SetSelectedControlBold(m_YESLabel);
						}
						if(res.IsSuccess)
						{
							res += SetSelectedControlNormal(m_NOLabel);
						}

						if(res.IsSuccess)
						{
							res += ChangeYesNoLinkTitle(false);
						}
					}

				}
				else
				{
					res += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Warning,"Unable to create component in AddSuretyBondLabel().");
				}
			}

			return res;
		}

		#endregion Respone for SuretyBond

		#endregion Methods
	}
}
