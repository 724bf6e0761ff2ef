/*
 * Builds the move-in services section of the applet inside a numbered GroupArea, found by joining
 * m_MOVEINOWNERGroupArea to a count. Two kinds of service are drawn, each as a ColorGroupArea with
 * an optional Learn More header button, notes and instructions: optional sign-up services from an
 * address service collection, which get sign-up controls, and services on the latest OWNER account
 * at the current account's address, which get pickup text. Section headings and their help links
 * come from CreateProvidedServicesTitle and CreateOptionalServicesTitle. Both of these clear the
 * group area, so callers pass a ref flag that makes each heading, and its clear, happen once and
 * before the first service block. Each method folds its sub-results into one Result and gates most
 * later steps on its IsSuccess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Welririx;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.CRM;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Billing;

namespace Welririx.Billing 
{
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
        /// <summary>
        /// Draws the PROVIDED SERVICES heading and one green help link per Provided help line into
        /// the target group area, after removing everything already in it. A missing collection
        /// component or a failed help load adds a Critical result. A missing group area returns the
        /// load result with nothing drawn.
        /// </summary>
        private Result CreateProvidedServicesTitle(int p_iMoveInServicesGroupAreaCount)
        {
            Result l_rslt = Result.Success;

            #region Provided Services Title

            // The help collection is created fresh on each call through the component factory for
            // the current user. The as-cast yields null when the component is missing or does not
            // implement IMoveInHelpCollection.
            IMoveInHelpCollection l_objMoveInHelps = NewComponent("Welririx.Billing.MoveInHelpCollection", this.CurrentUser) as IMoveInHelpCollection;

            if (l_objMoveInHelps != null)
            {
                l_rslt += l_objMoveInHelps.LoadMoveInHelp(MoveInHelpLines.Provided);

                if (l_rslt.IsSuccess)
                {
                    // The area ID is the shared prefix m_MOVEINOWNERGroupArea joined to the count
                    // passed in, so every method here that gets the same count draws into the same
                    // area.
                    GroupArea l_gaMoveInServices = FindControl(m_MOVEINOWNERGroupArea + p_iMoveInServicesGroupAreaCount) as GroupArea;

                    if (l_gaMoveInServices != null)
                    {
                        // The index numbers the template placeholders and is kept in step with the
                        // labels added under the template: the title takes the first number, and
                        // each help link takes one more.
                        int l_iIndex = NullDefault.IntDefault;
                        string l_sTemplateIndex = NullDefault.StringDefault;

                        //clear out any controls in the group area
                        l_gaMoveInServices.Controls.Clear();

                        //create DynamicGUI object from the Client HTML Document object
                        DynamicGUI l_dgClient = new DynamicGUI(l_gaMoveInServices);

                        //set the parent object to that Client object
                        l_dgClient.SetToDefaultParent();

                        // A text template 760 wide is added at the area's top level; the title and
                        // help links become its children once SetParent points at it.
                        l_rslt += l_dgClient.AddTextTemplate("ttProvidedServices", NullDefault.StringDefault,
                                                             760, DynamicGUI.ControlAlignment.LEFT, true);

                        if (l_rslt.IsSuccess)
                        {
                            // Worked example: with the index starting at n, the title step gives
                            // the text {n}. Two help items then extend it to {n} {n+1} {n+2}, and
                            // the text is re-set on the template before each label is added.
                            l_sTemplateIndex += String.Format("{{{0}}}", l_iIndex);

                            l_rslt += l_dgClient.SetTextTemplateText("ttProvidedServices", l_sTemplateIndex);

                            if (l_rslt.IsSuccess)
                            {
                                l_dgClient.SetParent("ttProvidedServices");

                                l_rslt += l_dgClient.AddLabel("ProvidedServicesTitle", "<B/>PROVIDED SERVICES",
                                                              NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.LEFT, false, 0, NullDefault.StringDefault, true);

                                if (l_rslt.IsSuccess)
                                {
                                    // Moves past the title's placeholder so the first help link
                                    // gets the next number.
                                    l_iIndex++;

                                    #region Create Provided help links

                                    // An empty help collection leaves only the title. Nothing
                                    // inside the loop checks the result, so each item is attempted
                                    // regardless of earlier results in the loop.
                                    foreach (IMoveInHelp objMoveInHelp in l_objMoveInHelps)
                                    {
                                        l_sTemplateIndex += String.Format(" {{{0}}}", l_iIndex);

                                        l_rslt += l_dgClient.SetTextTemplateText("ttProvidedServices", l_sTemplateIndex);

                                        l_iIndex++;

                                        // Label IDs combine the help key and the knowledge-base
                                        // key. The OnClickHelpLink handler name is the same one
                                        // the Learn More buttons use, but here the knowledge-base
                                        // key travels only inside the ID, while the buttons pass
                                        // it in ServerRuleParameter.
                                        l_rslt += l_dgClient.AddLabel("lblMoveInHelpProvided" + Converter.CastToString(objMoveInHelp.MoveInHelpKey) + "_" + objMoveInHelp.KnowledgeBase.KnowledgeBaseKey,
                                                                       "<Font Color = Green >" + objMoveInHelp.HelpLinkText + "</Font>", "OnClickHelpLink",
                                                                       true, DynamicGUI.ControlAlignment.CENTER, false, 0,
                                                                       "MoveInHelp Link for Provided Services", true);

                                    }

                                    #endregion Create Provided help links
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only a failed LoadMoveInHelp reaches here; the Critical FAILEDLoad result is
                    // added on top of the failure the load already returned.
                    l_rslt += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Critical, "Unable to load MoveInHelpCollection in CreateProvidedServicesTitle().");
                }
            }
            else
            {
                l_rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "MoveInHelp Collection component is null in CreateProvidedServicesTitle().");
            }

            #endregion Provided Services Title

            return l_rslt;
        }

        /// <summary>
        /// Same steps as CreateProvidedServicesTitle, but it loads the Optional help lines and uses
        /// the ttOptionalServices template and the OPTIONAL SERVICES heading. It also clears the
        /// group area first, so calling it after services are drawn there would erase them.
        /// </summary>
        private Result CreateOptionalServicesTitle(int p_iMoveInServicesGroupAreaCount)
        {
            Result l_rslt = Result.Success;

            #region Optional Services Title

            IMoveInHelpCollection l_objMoveInHelps = NewComponent("Welririx.Billing.MoveInHelpCollection", this.CurrentUser) as IMoveInHelpCollection;

            if (l_objMoveInHelps != null)
            {
                l_rslt += l_objMoveInHelps.LoadMoveInHelp(MoveInHelpLines.Optional);

                if (l_rslt.IsSuccess)
                {
                    GroupArea l_gaMoveInServices = FindControl(m_MOVEINOWNERGroupArea + p_iMoveInServicesGroupAreaCount) as GroupArea;

                    if (l_gaMoveInServices != null)
                    {
                        int l_iIndex = NullDefault.IntDefault;
                        string l_sTemplateIndex = NullDefault.StringDefault;

                        //clear out any controls in the group area
                        l_gaMoveInServices.Controls.Clear();

                        //create DynamicGUI object from the Client HTML Document object
                        DynamicGUI l_dgClient = new DynamicGUI(l_gaMoveInServices);

                        //set the parent object to that Client object
                        l_dgClient.SetToDefaultParent();

                        l_rslt += l_dgClient.AddTextTemplate("ttOptionalServices", NullDefault.StringDefault,
                                                             760, DynamicGUI.ControlAlignment.LEFT, true);

                        if (l_rslt.IsSuccess)
                        {
                            l_sTemplateIndex += String.Format("{{{0}}}", l_iIndex);

                            l_rslt += l_dgClient.SetTextTemplateText("ttOptionalServices", l_sTemplateIndex);

                            if (l_rslt.IsSuccess)
                            {
                                l_dgClient.SetParent("ttOptionalServices");

                                l_rslt += l_dgClient.AddLabel("OptionalServicesTitle", "<B/>OPTIONAL SERVICES",
                                                              NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.LEFT, false, 0, NullDefault.StringDefault, true);

                                if (l_rslt.IsSuccess)
                                {
                                    l_iIndex++;

                                    #region Create Optional help links

                                    // One label per Optional help line, with the placeholder text
                                    // extended before each label exactly as in the
                                    // provided-services heading.
                                    foreach (IMoveInHelp objMoveInHelp in l_objMoveInHelps)
                                    {
                                        l_sTemplateIndex += String.Format(" {{{0}}}", l_iIndex);

                                        l_rslt += l_dgClient.SetTextTemplateText("ttOptionalServices", l_sTemplateIndex);

                                        l_iIndex++;

                                        l_rslt += l_dgClient.AddLabel("lblMoveInHelpOptional" + Converter.CastToString(objMoveInHelp.MoveInHelpKey) + "_" + objMoveInHelp.KnowledgeBase.KnowledgeBaseKey,
                                                                       "<Font Color = Green >" + objMoveInHelp.HelpLinkText + "</Font>", "OnClickHelpLink",
                                                                       true, DynamicGUI.ControlAlignment.CENTER, false, 0,
                                                                       "MoveInHelp Link for Optional Services", true);

                                    }

                                    #endregion Create optional help links
                                }
                            }
                        }
                    }
                }
                else
                {
                    l_rslt += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Critical, "Unable to load MoveInHelpCollection in CreateOptionalServicesTitle().");
                }
            }
            else
            {
                l_rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "MoveInHelp Collection component is null in CreateOptionalServicesTitle().");
            }

            #endregion Optional Services Title

            return l_rslt;
        }

        /// <summary>
        /// Clears the group area and draws one ColorGroupArea per address service whose
        /// availability is OptionalForSignUp, skipping all others. The ref flag is shared with
        /// RenderOwnerOnlyOptionalServices: the first optional service creates the heading and sets
        /// the flag, so a later caller with the same flag does not clear the area again. If the
        /// group area is not found, the method returns Success with nothing drawn.
        /// </summary>
        private Result RenderOptionalServices(IAddressServiceCollection p_objAddressServices, int p_iMoveInServicesGroupAreaCount, ref bool p_bOptionalServicesTitleFlag)
        {
            Result l_rslt = Result.Success;

            #region Optional Services

            GroupArea l_gaMoveInServices = FindControl(m_MOVEINOWNERGroupArea + p_iMoveInServicesGroupAreaCount) as GroupArea;

            if (l_gaMoveInServices != null)
            {
                //clear out any controls in the group area
                l_gaMoveInServices.Controls.Clear();

                //create DynamicGUI object from the Client HTML Document object
                DynamicGUI l_dgClient = new DynamicGUI(l_gaMoveInServices);

                //set the parent object to that Client object
                l_dgClient.SetToDefaultParent();

                /* Iterate through the collection using the enumerator. */
                foreach (IAddressService l_objAddressService in p_objAddressServices)
                {
                    // Services with any other availability produce no controls here, so a
                    // collection with no optional services leaves the area cleared but empty and
                    // the flag unchanged.
                    if (l_objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.OptionalForSignUp))
                    {
                        #region Optional Services Title

                        // The heading is created inside the loop, before this service's block is
                        // added, because CreateOptionalServicesTitle clears this same area;
                        // creating it after a block would wipe that block. The flag is set even
                        // when heading creation failed, so it is not retried.
                        if (p_bOptionalServicesTitleFlag == false)
                        {
                            l_rslt += CreateOptionalServicesTitle(p_iMoveInServicesGroupAreaCount);

                            p_bOptionalServicesTitleFlag = true;
                        }

                        #endregion Optional Services Title

                        // The combined result, which includes the heading and every earlier
                        // service, gates this whole service block.
                        if (l_rslt.IsSuccess)
                        {
                            #region CGA for Optional Servcies

                            // The block's title is the service definition's name. Its ID uses the
                            // address service key so each service gets its own area and child IDs.
                            string l_sServiceColorGroupArea = l_objAddressService.ServiceOptions.ServiceDefinition.Service;

                            ColorGroupArea l_cgServiceColorGroupArea = null;

                            l_rslt += CreateColorGroupArea("cgaOptionalServices" + l_objAddressService.AddressServiceKey, l_sServiceColorGroupArea,
                                                           (ColorGroupArea.TitleBarColor) l_objAddressService.ServiceOptions.TitleBarColor,
                                                           out l_cgServiceColorGroupArea);

                            if (l_rslt.IsSuccess)
                            {
                                #region Learn More button

                                // A Learn More button is added only when the move-in
                                // knowledge-base key is above 1; keys of 1 or less produce no
                                // header button.
                                if (l_objAddressService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey > 1)
                                {
                                    Button l_btLearnMore = null;

                                    l_rslt += CreateButton("btOptionalServiceLearnMore" + l_objAddressService.AddressServiceKey,
                                                            NullDefault.StringDefault, "OnClickHelpLink", false,
                                                            NullDefault.StringDefault, "Billing\\Account\\Move In Account\\LearnMore.gif",
                                                            "Billing\\Account\\Move In Account\\LearnMore_mouseover.gif",
                                                            "Billing\\Account\\Move In Account\\LearnMore.gif",
                                                            "Learn More Help Link on this Service", out l_btLearnMore);

                                    // When the button is clicked, it hands the knowledge-base key
                                    // to the OnClickHelpLink handler as a string through
                                    // ServerRuleParameter.
                                    l_btLearnMore.ServerRuleParameter = Converter.CastToString(l_objAddressService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey);

                                    // The button is placed in the block and its ID is registered
                                    // in HeaderButtons. The registered ID string must match the
                                    // one given to CreateButton.
                                    l_cgServiceColorGroupArea.PositionedControls.Add(l_btLearnMore);

                                    l_cgServiceColorGroupArea.HeaderButtons.Add("btOptionalServiceLearnMore" + l_objAddressService.AddressServiceKey);
                                }

                                #endregion Learn More button

                                if (l_rslt.IsSuccess)
                                {
                                    // Resetting to the default parent makes the new block a
                                    // top-level child of the group area. Without it, the block
                                    // would nest inside the previous service's block, which the
                                    // last iteration left as parent.
                                    l_dgClient.SetToDefaultParent();

                                    l_rslt += l_dgClient.AddColorGroupArea(l_cgServiceColorGroupArea);

                                    l_dgClient.SetParent("cgaOptionalServices" + l_objAddressService.AddressServiceKey);

                                    string l_sCGAObjectName = "cgaOptionalServices" + l_objAddressService.AddressServiceKey;

                                    // Counts labels already shown in the block. It supplies the
                                    // row argument of each AddLabel call and decides whether the
                                    // instructions need a leading break.
                                    int l_iDisplayLines = NullDefault.IntDefault;

                                    string l_sHTMLBreak = NullDefault.StringDefault;

                                    #region Move In Notes (Move In Note from Service Options)

                                    // Notes come from the shared service options and are added at
                                    // row 0; a value equal to NullDefault.StringDefault means
                                    // there is no note.
                                    if (l_objAddressService.ServiceOptions.MoveInNotes != NullDefault.StringDefault)
                                    {
                                        l_rslt += l_dgClient.AddLabel("lblOptionalMoveInNote" + l_objAddressService.AddressServiceKey, l_objAddressService.ServiceOptions.MoveInNotes,
                                                                      true, "Move In Note for Service Option",
                                                                      NullDefault.StringDefault, true, 760, 0, 0);

                                        l_iDisplayLines++;
                                    }

                                    #endregion Move In notes (Move In Note from Service Options)

                                    #region Move In Instructions (Move In Instructions from Address Service)

                                    // Instructions come from the address service itself. When the
                                    // counter is above zero the text gets a leading <BR>,
                                    // otherwise none. The counter is also passed as the row and
                                    // then incremented.
                                    if (l_objAddressService.MoveInInstructions != NullDefault.StringDefault)
                                    {
                                        if (l_iDisplayLines > 0)
                                        {
                                            l_sHTMLBreak = "<BR>";
                                        }
                                        else
                                        {
                                            l_sHTMLBreak = "";
                                        }

                                        l_rslt += l_dgClient.AddLabel("lblOptionalMoveInInst" + l_objAddressService.AddressServiceKey,
                                                                       l_sHTMLBreak + l_objAddressService.MoveInInstructions,
                                                                      true, "Move In Note for Service Option",
                                                                      NullDefault.StringDefault, true, 760, 0, l_iDisplayLines);

                                        l_iDisplayLines++;
                                    }

                                    #endregion Move In Instructions (Move In Instructions from Address Service)

                                    #region Service Decline RadioButton

                                    if (l_rslt.IsSuccess)
                                    {
                                        // Decline and Sign up radio buttons are both added for
                                        // every optional service. Both pass the same ServiceFiled
                                        // string built from the address service key, so the pair
                                        // is specific to this service.
                                        l_rslt += l_dgClient.AddRadioButton("rbServiceDecline" + l_objAddressService.AddressServiceKey,
                                                                            "Decline", 100, true, NullDefault.StringDefault,
                                                                            "ServiceFiled" + l_objAddressService.AddressServiceKey,
                                                                            DynamicGUI.ControlAlignment.LEFT, true);
                                    }

                                    #endregion Service Decline RadioButton

                                    #region Service Sign up Radio Button

                                    if (l_rslt.IsSuccess)
                                    {
                                        l_rslt += l_dgClient.AddRadioButton("rbServiceSignup" + l_objAddressService.AddressServiceKey,
                                                                           "Sign up", 100, false, NullDefault.StringDefault,
                                                                           "ServiceFiled" + l_objAddressService.AddressServiceKey,
                                                                           DynamicGUI.ControlAlignment.LEFT, true);
                                    }

                                    #endregion Service Sign up Radio Button


                                    #region Service Fields Options

                                    if (l_rslt.IsSuccess)
                                    {
                                        // LoadServiceFields gets the block's name explicitly. The
                                        // parent is set back to the block afterwards so the
                                        // quantity and garbage helpers add into it, wherever
                                        // LoadServiceFields left the parent.
                                        l_rslt += LoadServiceFields(l_objAddressService, l_dgClient, l_sCGAObjectName);

                                        l_dgClient.SetParent("cgaOptionalServices" + l_objAddressService.AddressServiceKey);
                                    }

                                    #endregion Service Options

                                    #region Quantity Service

                                    if (l_rslt.IsSuccess)
                                    {
                                        // Setting the parent again before each helper keeps each
                                        // one independent of the parent the previous call left
                                        // behind.
                                        l_dgClient.SetParent("cgaOptionalServices" + l_objAddressService.AddressServiceKey);

                                        l_rslt += LoadQuantityService(l_objAddressService, l_dgClient);
                                    }

                                    #endregion Quantity service

                                    #region Garbage Service Controls

                                    if (l_rslt.IsSuccess)
                                    {
                                        l_dgClient.SetParent("cgaOptionalServices" + l_objAddressService.AddressServiceKey);

                                        l_rslt += LoadGarbageService(l_objAddressService, l_dgClient);
                                    }

                                    #endregion Garbage Service Controls
                                }
                            }

                            #endregion CGA for Optional Services
                        }
                    }
                }

            }

            #endregion Optional Services

            return l_rslt;
        }

        /// <summary>
        /// Draws, into the same group area, the services on the latest OWNER account at the current
        /// account's address, loaded with both boolean arguments true. The current account must
        /// already be in CompList under m_ACCOUNT. If it is missing, or either component cannot be
        /// created, a Critical NULLComponent result is returned. No owner account (NoDataFound) or
        /// no loaded services draws nothing and adds no error.
        /// </summary>
        private Result RenderOwnerOnlyOptionalServices(int p_iMoveInServicesGroupAreaCount, ref bool p_bOptionalServicesTitleFlag)
        {
            Result l_rslt = Result.Success;

            #region Owner Only Services

            // Always true at this point, since the result was just set to Success.
            if (l_rslt.IsSuccess)
            {
                IAccount l_objAccount = CompList.GetByID(m_ACCOUNT) as IAccount;

                if (l_objAccount != null)
                {
                    IAccount l_objOwnerAccount = (NewComponent(m_ACCOUNTMoniker, this.CurrentUser) as IAccount);

                    if (l_objOwnerAccount != null)
                    {
                        // Looks up the owner by the current account's address key; a NoDataFound
                        // outcome is treated as nothing to draw rather than as an error.
                        l_rslt += l_objOwnerAccount.LoadLatestAccountOnAddress(l_objAccount.Address.AddressKey, "OWNER");

                        if (l_rslt.IsSuccess && !l_rslt.IsNoDataFound)
                        {
                            IAccountServiceCollection l_objOwnerAccountServices = (NewComponent(m_ACCOUNTSERVICESMoniker, this.CurrentUser) as IAccountServiceCollection);

                            if (l_objOwnerAccountServices != null)
                            {
                                // The boolean arguments here are true, true.
                                // RenderOwnerOnlyProvidedServices makes the same call with true,
                                // false, which is the only difference in how the two methods
                                // select owner services.
                                l_rslt += l_objOwnerAccountServices.LoadAccountServices(l_objOwnerAccount.AccountKey, true, true);
                                if (l_rslt.IsSuccess && l_objOwnerAccountServices.Count > 0)
                                {
                                    #region Optional Services Title

                                    // The heading is created before the DynamicGUI below and
                                    // before any owner block, since it clears the area. If
                                    // RenderOptionalServices already set the flag, its blocks stay
                                    // and the owner blocks follow them.
                                    if (p_bOptionalServicesTitleFlag == false)
                                    {
                                        l_rslt += CreateOptionalServicesTitle(p_iMoveInServicesGroupAreaCount);

                                        p_bOptionalServicesTitleFlag = true;
                                    }

                                    #endregion Optional Services Title

                                    GroupArea l_gaMoveInServices = FindControl(m_MOVEINOWNERGroupArea + p_iMoveInServicesGroupAreaCount) as GroupArea;

                                    // Unlike RenderOptionalServices, this method does not clear
                                    // the area, so owner blocks are appended to whatever the area
                                    // already holds.
                                    if (l_gaMoveInServices != null)
                                    {
                                        //create DynamicGUI object from the Client HTML Document object
                                        DynamicGUI l_dgClient = new DynamicGUI(l_gaMoveInServices);

                                        //set the parent object to that Client object
                                        l_dgClient.SetToDefaultParent();

                                        #region Loop thru Owner Only services


                                        l_rslt += RenderOwnerOnlyServices(l_objOwnerAccountServices, l_dgClient); 

                                        #endregion Loop thru Owner Only services
                                    }
                                }
                            }
                            else
                            {
                                l_rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "AccountService Collection component is null in RenderOwnerOnlyOptionalServices().");
                            }
                        }
                    }
                    else
                    {
                        l_rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "Account Collection component is null in RenderOwnerOnlyOptionalServices().");
                    }
                }
                else
                {
                    l_rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "Account Class object is null in RenderOwnerOnlyOptionalServices().");
                }
            } 

            #endregion Owner Only Services

            return l_rslt;
        }

        /// <summary>
        /// Counts address services per ServiceOptionsKey, among only those with
        /// CalculatedOnSignUpOnlyIfTheOnlyActiveAccount availability. The collection is copied to a
        /// list at call time, but the returned query is deferred and regroups that list each time
        /// it is enumerated. Example: three such services, two with key 5 and one with key 9, give
        /// {5, 2} and {9, 1}.
        /// </summary>
        private IEnumerable<GroupedService> GetGroupedService(IAddressServiceCollection addressServices)
        {
            List<IAddressService> services = addressServices.Cast<IAddressService>().ToList();
            // The anonymous-type key holds one member, so grouping is by ServiceOptionsKey alone.
            // Groups come out in the order their key first appears in the list.
            var serviceGroups = from addrser in services
                             where addrser.ServiceOptions.Availability == ServiceAvailability.CalculatedOnSignUpOnlyIfTheOnlyActiveAccount
                             group addrser by new { addrser.ServiceOptions.ServiceOptionsKey } into grp
                             select new GroupedService { ServiceOptionsKey = grp.Key.ServiceOptionsKey, Count = grp.Count() };
            return serviceGroups;

        }

        /// <summary>
        /// Draws one Paid By Owner ColorGroupArea per distinct ServiceOptionsKey among the given
        /// account services, using the builder the caller already attached to the group area. The
        /// first service with each key supplies the title, IDs, Learn More key, notes and pickup
        /// text. Instructions are gathered from every service that shares the key.
        /// </summary>
        private Result RenderOwnerOnlyServices(IAccountServiceCollection p_objAccountServices, DynamicGUI p_dgOwnerOnlyProvidedServices)
        {
            Result l_rslt = Result.Success;

            List<IAccountService> services = p_objAccountServices.Cast<IAccountService>().ToList();

            // Groups follow the order in which each key first appears, so blocks are drawn in the
            // collection's order of first occurrence.
            var serviceGroups = from acctService in services
                             group acctService by new { acctService.ServiceOptions.ServiceOptionsKey } into grp
                             select new GroupedService { ServiceOptionsKey = grp.Key.ServiceOptionsKey, Count = grp.Count() };

            foreach (GroupedService service in serviceGroups)
            {
                // The representative is the first service with this key. Its AccountServiceKey
                // forms the block and button IDs, so those IDs depend on collection order.
                IAccountService accountService = services.FirstOrDefault(x => x.ServiceOptions.ServiceOptionsKey == service.ServiceOptionsKey);

                // Worked example: three services sharing a key whose definition is named Water
                // give the title Water(x3) - Paid By Owner; a single one gives Water - Paid By
                // Owner.
                string l_sServiceColorGroupArea = string.Format("{0}{1} - Paid By Owner", 
                                                                accountService.AddressService.ServiceOptions.ServiceDefinition.Service,
                                                                service.Count > 1 ? string.Format("(x{0})", service.Count) : string.Empty );

                ColorGroupArea l_cgServiceColorGroupArea = null;

                l_rslt += CreateColorGroupArea("cgaOwnerOnlyServices" + accountService.AccountServiceKey, l_sServiceColorGroupArea,
                                               (ColorGroupArea.TitleBarColor)accountService.AddressService.ServiceOptions.TitleBarColor,
                                               out l_cgServiceColorGroupArea);

                if (l_rslt.IsSuccess)
                {

                    #region Learn More button

                    if (accountService.AddressService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey > 1)
                    {
                        Button l_btLearnMore = null;

                        l_rslt += CreateButton("btOwnerOnlyServiceLearnMore" + accountService.AccountServiceKey,
                                                NullDefault.StringDefault, "OnClickHelpLink", false,
                                                NullDefault.StringDefault, "Billing\\Account\\Move In Account\\LearnMore.gif",
                                                "Billing\\Account\\Move In Account\\LearnMore_mouseover.gif",
                                                "Billing\\Account\\Move In Account\\LearnMore.gif",
                                                "Learn More Help Link on this Service", out l_btLearnMore);

                        l_btLearnMore.ServerRuleParameter = Converter.CastToString(accountService.AddressService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey);

                        l_cgServiceColorGroupArea.PositionedControls.Add(l_btLearnMore);

                        l_cgServiceColorGroupArea.HeaderButtons.Add("btOwnerOnlyServiceLearnMore" + accountService.AccountServiceKey);
                    }

                    #endregion Learn More button


                    if (l_rslt.IsSuccess)
                    {
                        // Back to the default parent so each block is a top-level child of the
                        // area and not nested in the previous group's block.
                        p_dgOwnerOnlyProvidedServices.SetToDefaultParent();

                        l_rslt += p_dgOwnerOnlyProvidedServices.AddColorGroupArea(l_cgServiceColorGroupArea);

                        p_dgOwnerOnlyProvidedServices.SetParent("cgaOwnerOnlyServices" + accountService.AccountServiceKey);

                        #region Move In Notes (Move In Note from Service Options)
                        // Unlike the optional path, the note here always ends with a <BR> and does
                        // not advance the counter declared below, so the instruction labels are
                        // numbered independently of the note.
                        if (accountService.AddressService.ServiceOptions.MoveInNotes != NullDefault.StringDefault)
                        {
                            l_rslt += p_dgOwnerOnlyProvidedServices.AddLabel("lblOptionalMoveInNote" + accountService.AccountServiceKey,
                                                                             accountService.AddressService.ServiceOptions.MoveInNotes + "<BR>", true,
                                                                             "Move In Note for Service Option",
                                                                             NullDefault.StringDefault, true, 760, 0, 0);
                            
                        }
                        #endregion Move In notes (Move In Note from Service Options)

                        #region Move In Instructions (Move In Instructions from Address Service)

                        int l_iDisplayLines = NullDefault.IntDefault;

                        string l_sHTMLBreak = NullDefault.StringDefault;

                        // Distinct non-empty instructions from every service in the group are
                        // shown, so an instruction repeated across services with the same options
                        // key appears once. Each label's ID suffix and row take the counter: from
                        // a start of n, two different instructions get n and n+1. A leading <BR>
                        // is added whenever the counter is above zero.
                        foreach (string move_in_instruction in services.Where(x => x.ServiceOptions.ServiceOptionsKey == service.ServiceOptionsKey &&
                                                                                  !string.IsNullOrEmpty(x.AddressService.MoveInInstructions)).
                                                                        Select(y => y.AddressService.MoveInInstructions).Distinct())
                        {
                            if (l_iDisplayLines > 0)
                            {
                                l_sHTMLBreak = "<BR>";
                            }
                            else
                            {
                                l_sHTMLBreak = "";
                            }

                            l_rslt += p_dgOwnerOnlyProvidedServices.AddLabel("lblProvidedMoveInNote" + accountService.AccountServiceKey + "_" + l_iDisplayLines,
                                                                             l_sHTMLBreak + move_in_instruction,
                                                                             true, "Move In Note for Service Option",
                                                                             NullDefault.StringDefault, true, 760, 0, l_iDisplayLines);

                            l_iDisplayLines++;
                        } 

                        #endregion Move In Instructions (Move In Instructions from Address Service)

                        #region Loads Pickup Text
                        // Pickup text comes only from the representative service's garbage fields,
                        // not from the other services in the group.
                        if (accountService.AccountGarbageFields.Count > 0)
                        {
                            foreach (IAccountGarbageField objField in accountService.AccountGarbageFields)
                            {
                                // Fields with a key of 1 or less, or with pickup text equal to
                                // NullDefault.StringDefault, are skipped.
                                if ((objField.GarbageField.GarbageFieldKey > 1) && 
                                    (objField.GarbageField.PickupText != NullDefault.StringDefault))
                                {
                                    string l_sDay = NullDefault.StringDefault;

                                    int l_iAddressKey = NullDefault.IntDefault;

                                    // The address comes from the current account in CompList, not
                                    // from the owner account. If that account is missing,
                                    // ReplaceDay is still called with NullDefault.IntDefault as
                                    // the address key.
                                    IAccount l_objAccount = CompList.GetByID(m_ACCOUNT) as IAccount;

                                    if (l_objAccount != null)
                                    {
                                        l_iAddressKey = l_objAccount.Address.AddressKey;
                                    }

                                    // ReplaceDay is called once per qualifying field, and the
                                    // label is added only when the combined result is still a
                                    // success after that call.
                                    l_rslt += ReplaceDay(l_iAddressKey, out l_sDay);

                                    if (l_rslt.IsSuccess)
                                    {
                                        string l_sPickUpText = objField.GarbageField.PickupText;

                                        // Every [DAY] token is replaced. For example, Pickup on
                                        // [DAY] with the day Tuesday becomes Pickup on Tuesday;
                                        // text without the token is shown unchanged.
                                        l_sPickUpText = l_sPickUpText.Replace("[DAY]", l_sDay);

                                        // Label IDs use only the garbage field key.
                                        l_rslt += p_dgOwnerOnlyProvidedServices.AddLabel("lblOwnerOnlyPickUpText" + objField.GarbageField.GarbageFieldKey,
                                                                       l_sPickUpText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.LEFT, true,
                                                                       0, NullDefault.StringDefault, true);
                                    }

                                }
                            }
                        }
                        #endregion Loads Pickup Text
                    }
                }   
            }

            return l_rslt;
        }

        /// <summary>
        /// Mirrors RenderOwnerOnlyOptionalServices, except that owner services are loaded with the
        /// last boolean false and the PROVIDED SERVICES heading is used, created at most once
        /// through its own ref flag.
        /// </summary>
        private Result RenderOwnerOnlyProvidedServices(int p_iMoveInServicesGroupAreaCount, ref bool p_bProvidedServicesTitleFlag)
        {
            Result l_rslt = Result.Success;

            #region Owner Only Provided Services

            if (l_rslt.IsSuccess)
            {
                IAccount l_objAccount = CompList.GetByID(m_ACCOUNT) as IAccount;

                if (l_objAccount != null)
                {
                    IAccount l_objOwnerAccount = (NewComponent(m_ACCOUNTMoniker, this.CurrentUser) as IAccount);

                    if (l_objOwnerAccount != null)
                    {
                        l_rslt += l_objOwnerAccount.LoadLatestAccountOnAddress(l_objAccount.Address.AddressKey, "OWNER");

                        if (l_rslt.IsSuccess && !l_rslt.IsNoDataFound)
                        {
                            IAccountServiceCollection l_objOwnerAccountServices = (NewComponent(m_ACCOUNTSERVICESMoniker, this.CurrentUser) as IAccountServiceCollection);

                            if (l_objOwnerAccountServices != null)
                            {
                                l_rslt += l_objOwnerAccountServices.LoadAccountServices(l_objOwnerAccount.AccountKey, true, false);

                                if (l_rslt.IsSuccess && l_objOwnerAccountServices.Count > 0)
                                {
                                    #region Provided Services Title

                                    // The provided heading clears the group area too, so it is
                                    // created before the builder and the owner blocks, and only
                                    // while the flag is still false.
                                    if (p_bProvidedServicesTitleFlag == false)
                                    {
                                        l_rslt += CreateProvidedServicesTitle(p_iMoveInServicesGroupAreaCount);

                                        p_bProvidedServicesTitleFlag = true;
                                    }

                                    #endregion Provided Services Title

                                    GroupArea l_gaMoveInServices = FindControl(m_MOVEINOWNERGroupArea + p_iMoveInServicesGroupAreaCount) as GroupArea;

                                    if (l_gaMoveInServices != null)
                                    {
                                        //create DynamicGUI object from the Client HTML Document object
                                        DynamicGUI l_dgClient = new DynamicGUI(l_gaMoveInServices);

                                        //set the parent object to that Client object
                                        l_dgClient.SetToDefaultParent();

                                        #region Loop thru Owner Only Provided services

                                        // Shares RenderOwnerOnlyServices with the optional path,
                                        // so the blocks look alike and differ only in which
                                        // services were loaded.
                                        l_rslt += RenderOwnerOnlyServices(l_objOwnerAccountServices, l_dgClient);

                                        #endregion Loop thru Owner Only Provided services
                                    }
                                }
                            }
                            else
                            {
                                l_rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "AccountService Collection component is null in RenderOwnerOnlyProvidedServices().");
                            }
                        }
                    }
                    else
                    {
                        l_rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "Account Collection component is null in RenderOwnerOnlyProvidedServices().");
                    }
                }
                else
                {
                    l_rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Critical, "Account Class object is null in RenderOwnerOnlyProvidedServices().");
                }
            }

            #endregion Owner Only Provided Services

            return l_rslt;
        }
	}
}
