/*
 * Builds the move-in services part of the account applet by filling numbered GroupAreas with
 * controls through DynamicGUI. LoadMoveInTenantServices loads the address services for the
 * account's address and hands them to RenderMoveInServices. That method walks the sort positions
 * from the move-in setup and calls one renderer per section, passing a running GroupArea counter
 * so each section fills the next numbered GroupArea. Provided and optional services become one
 * ColorGroupArea per service, holding notes, instructions, an optional Learn More button and the
 * field, quantity and garbage loaders. When there are no tenant services, an owner-only path
 * writes a summary of the latest owner account's services. Every method collects its outcome in
 * one Result with +=, and most steps run only while that Result is still successful.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Collections.Generic;
using Welririx.Core.Business;
using Welririx.CRM;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public partial class ManageMoveInAccountApplet : ChildVisualApplet
    {
        #region Private members

        /// <summary>
        /// Fills the GroupArea numbered p_ICount with a header of optional-service help links, then
        /// adds one ColorGroupArea for each optional address service that the account's occupant
        /// type allows. Failures are added to the returned Result rather than thrown. A missing
        /// help component, or a failed help load, returns an error without touching the GroupArea.
        /// </summary>
        private Result RenderOptionalServicesSection(IAddressServiceCollection p_objAddressServices, int p_ICount)
        {
            Result l_rRes = Result.Success;

            // The "as" cast yields null when the created component is not an
            // IMoveInHelpCollection, and that case is reported at the final else branch.
            IMoveInHelpCollection l_dscMoveInHelpCollection
                = NewComponent("Welririx.Billing.MoveInHelpCollection", this.CurrentUser) as IMoveInHelpCollection;
            if (l_dscMoveInHelpCollection != null)
            {
                // Only the help lines for the OptionalServices section are loaded; each one
                // becomes a green link label in the header built below.
                l_rRes += l_dscMoveInHelpCollection.LoadMoveInHelp(MoveInHelpLines.OptionalServices);
                if (l_rRes.IsSuccess)
                {
                    // get the GroupArea which is currently associated with this tenant service
                    GroupArea l_gaCurrentGroupArea = this.FindControl(m_MOVEINOWNERGroupArea + p_ICount) as GroupArea;
                    // When no GroupArea has this name, nothing is rendered and no error is added,
                    // so the caller still receives the help-load result.
                    if (l_gaCurrentGroupArea != null)
                    {

                        // Holds the next placeholder number for the header text template. It
                        // starts at NullDefault.IntDefault and rises by one for every placeholder
                        // appended.
                        int l_iMoveInHelpParameter = NullDefault.IntDefault;
                        string l_sTextTemplate = NullDefault.StringDefault;

                        // clear the group area
                        l_gaCurrentGroupArea.Controls.Clear();
                        // The DynamicGUI writes into the GroupArea that was just cleared.
                        // SetToDefaultParent makes that GroupArea the target again whenever
                        // controls must sit at its top level rather than inside a nested
                        // container.
                        DynamicGUI l_dynGUI = new DynamicGUI(l_gaCurrentGroupArea);
                        // always call this first
                        l_dynGUI.SetToDefaultParent();

                        // render a header
                        l_rRes += l_dynGUI.AddTextTemplate("ttOptionalServices", NullDefault.StringDefault
                            , 760, false, 0, 0);

                        if (l_rRes.IsSuccess)
                        {
                            // One placeholder is written before the title label and one more
                            // before each help label, so the template grows in step with the
                            // labels. With two help lines it ends with three placeholders,
                            // numbered upward from the starting value.
                            l_sTextTemplate = l_sTextTemplate + "{" + l_iMoveInHelpParameter + "}";
                            l_rRes += l_dynGUI.SetTextTemplateText("ttOptionalServices", l_sTextTemplate);

                            if (l_rRes.IsSuccess)
                            {
                                // Controls added from here on become children of the text template
                                // rather than of the GroupArea. This lasts until
                                // SetToDefaultParent is called again before each service area is
                                // drawn.
                                l_dynGUI.SetParent("ttOptionalServices");
                                // Add MoveInHelp section
                                l_rRes += l_dynGUI.AddLabel("OptionalServicesTitle", "<B>OPTIONAL SERVICES</B>", NullDefault.StringDefault, true);
                                if (l_rRes.IsSuccess)
                                {
                                    l_iMoveInHelpParameter = l_iMoveInHelpParameter + 1;
                                    // On each pass the template text is set again with one more
                                    // placeholder than before, and the counter moves past the
                                    // number it just used.
                                    foreach (IMoveInHelp l_objMoveInHelp in l_dscMoveInHelpCollection)
                                    {
                                        l_sTextTemplate = l_sTextTemplate + " {" + l_iMoveInHelpParameter + "}";

                                        l_rRes += l_dynGUI.SetTextTemplateText("ttOptionalServices", l_sTextTemplate);
                                        l_iMoveInHelpParameter = l_iMoveInHelpParameter + 1;
                                        // Each link's ID joins m_MOVEINHELPLabel, the help key, an
                                        // underscore and the knowledge base key. For help key 7
                                        // and knowledge base key 12 the suffix is "7_12". Every
                                        // link raises the shared OnClickHelpLink handler.
                                        l_rRes += l_dynGUI.AddLabel(m_MOVEINHELPLabel + Converter.CastToString(l_objMoveInHelp.MoveInHelpKey) + "_"
                                            + l_objMoveInHelp.KnowledgeBase.KnowledgeBaseKey
                                            , "<Font Color = Green >" + l_objMoveInHelp.HelpLinkText + "</Font>", "OnClickHelpLink"
                                            , true, DynamicGUI.ControlAlignment.Right, false, 0, "MoveInHelp Link for Optional Services", true);
                                    }
                                }
                            }
                        }

                        // Get a current Move In Type
                        if (l_rRes.IsSuccess)
                        {
                            string l_sMoveInField = NullDefault.StringDefault;
                            IAccount l_objAccount = CompList.GetByID(m_ACCOUNT) as IAccount;

                            if (l_objAccount != null)
                            {
                                // The occupant type picks which per-occupant property is read from
                                // each address service below: OWNER reads IsForOwners, TENANT
                                // reads IsForTenants and BUILDER reads IsForBuilders. Any other
                                // value leaves the name at NullDefault.StringDefault.
                                // LoadMoveInTenantServices sets the occupant to TENANT.
                                switch (l_objAccount.Occupant)
                                {
                                    case "OWNER":
                                        {
                                            l_sMoveInField = "IsForOwners";
                                            break;
                                        }
                                    case "TENANT":
                                        {
                                            l_sMoveInField = "IsForTenants";
                                            break;
                                        }
                                    case "BUILDER":
                                        {
                                            l_sMoveInField = "IsForBuilders";
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                // A missing account is recorded as an error on the returned
                                // Result.
                                l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                                    , "Null Account object in RenderOptionalServicesSection().");
                            }

                            // A service is shown only when its options mark it Optional and
                            // Convert.ToBoolean turns the chosen occupant property into true.
                            // Every control made for a shown service has its AddressServiceKey as
                            // a suffix, which keeps the controls of different services apart
                            // within the one DynamicGUI.
                            foreach (IAddressService l_objAddressserv in p_objAddressServices)
                            {
                                // Optional Services are identified by the Availability flag in the 
                                // service option of the Address Service supplied.
                                if (l_objAddressserv.ServiceOptions.Availability.Equals(ServiceAvailability.Optional)
                                  && Convert.ToBoolean(l_objAddressserv.GetProperty(l_sMoveInField)))
                                {
                                    string l_sServiceDesc = l_objAddressserv.ServiceOptions.ServiceDefinition.Service;

                                    ColorGroupArea l_cga = null;
                                    // Create the color groupArea to hold the Available Services description.
                                    l_rRes += CreateColorGroupArea("cgaOptionalServices" + l_objAddressserv.AddressServiceKey,
                                        l_sServiceDesc, (ColorGroupArea.TitleBarColor)l_objAddressserv.ServiceOptions.TitleBarColor, out l_cga);

                                    if (l_rRes.IsSuccess)
                                    {
                                        // A knowledge base key above 1 counts as a linked article.
                                        // Keys of 1 or less get no Learn More button.
                                        if (l_objAddressserv.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey > 1)
                                        {
                                            Button l_lnkLearnMore = null;

                                            l_rRes += CreateButton("btOptionalServiceLearnMore" + l_objAddressserv.AddressServiceKey, NullDefault.StringDefault,
                                                "OnClickHelpLink", false,
                                                NullDefault.StringDefault,
                                                @"Billing\Account\Move In Account\LearnMore.gif",
                                                @"Billing\Account\Move In Account\LearnMore_mouseover.gif",
                                                @"Billing\Account\Move In Account\LearnMore.gif",
                                                "Learn More Help Link on this Service", out l_lnkLearnMore);
                                            // The button carries the knowledge base key as its
                                            // server rule parameter for OnClickHelpLink. It is
                                            // placed among the ColorGroupArea's positioned
                                            // controls and is also registered by its ID as a
                                            // header button.
                                            l_lnkLearnMore.ServerRuleParameter = Converter.CastToString(l_objAddressserv.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey);
                                            l_cga.PositionedControls.Add(l_lnkLearnMore);
                                            l_cga.HeaderButtons.Add("btOptionalServiceLearnMore" + l_objAddressserv.AddressServiceKey);
                                        }

                                        if (l_rRes.IsSuccess)
                                        {
                                            // renders to GroupArea, use the default parent
                                            l_dynGUI.SetToDefaultParent();
                                            // render the CGA
                                            l_rRes += l_dynGUI.AddColorGroupArea(l_cga);

                                            // inside the CGA, add the items specific to the Service
                                            l_dynGUI.SetParent("cgaOptionalServices" + l_objAddressserv.AddressServiceKey);

                                            // Passed to LoadServiceFields as the parent ID for
                                            // field controls. It matches the name given to
                                            // CreateColorGroupArea above.
                                            string sCGAObjectName = "cgaOptionalServices" + l_objAddressserv.AddressServiceKey;
                                            int l_iNoteCount = NullDefault.IntDefault;
                                            string l_sLineBreak = NullDefault.StringDefault;

                                            // Show MoveInNotes
                                            if (l_objAddressserv.ServiceOptions.MoveInNotes != NullDefault.StringDefault)
                                            {
                                                l_rRes += l_dynGUI.AddLabel("lblOptionalMoveInNote" + l_objAddressserv.AddressServiceKey
                                                    , l_objAddressserv.ServiceOptions.MoveInNotes, true, "Move In Note for Service Option", NullDefault.StringDefault
                                                    , true, 760, 0, 0);

                                                l_iNoteCount += 1;
                                            }

                                            // Show the MoveInInstructions
                                            if (l_objAddressserv.MoveInInstructions != NullDefault.StringDefault)
                                            {
                                                // An instruction that follows a note is prefixed
                                                // with <BR> so the two appear on separate lines.
                                                // Without a note it gets no leading break.
                                                if (l_iNoteCount > 0)
                                                {
                                                    l_sLineBreak = "<BR>";
                                                }
                                                else
                                                {
                                                    l_sLineBreak = "";
                                                }

                                                // The instruction label takes l_iNoteCount as its
                                                // last argument, where the note label passed 0. The
                                                // count then rises, so it ends up counting both
                                                // labels.
                                                l_rRes += l_dynGUI.AddLabel("lblOptionalMoveInInst" + l_objAddressserv.AddressServiceKey,
                                                    l_sLineBreak + l_objAddressserv.MoveInInstructions, true, "Move In Note for Service Option", NullDefault.StringDefault
                                                    , true, 760, 0, l_iNoteCount);

                                                l_iNoteCount += 1;
                                            }

                                            if (l_rRes.IsSuccess)
                                            {
                                                // Decline and Sign up receive the same group string,
                                                // "ServiceFiled" followed by the service key, which
                                                // pairs the two buttons for this one service.
                                                // Decline is the button passed true.
                                                l_rRes += l_dynGUI.AddRadioButton("rbServiceDecline" + l_objAddressserv.AddressServiceKey
                                                    , "Decline", 100, true,
                                                    NullDefault.StringDefault, "ServiceFiled" + l_objAddressserv.AddressServiceKey);
                                            }

                                            if (l_rRes.IsSuccess)
                                            {
                                                l_rRes += l_dynGUI.AddRadioButton("rbServiceSignup" + l_objAddressserv.AddressServiceKey
                                                    , "Sign up", 100, false,
                                                    NullDefault.StringDefault, "ServiceFiled" + l_objAddressserv.AddressServiceKey );
                                            }
                                            if (l_rRes.IsSuccess)
                                            {
                                                // LoadServiceFields, LoadQuantityService and
                                                // LoadGarbageService all receive the same DynamicGUI
                                                // and may change its parent.
                                                l_rRes += this.LoadServiceFields(l_objAddressserv, l_dynGUI, sCGAObjectName);

                                                //render to the cga
                                                l_dynGUI.SetParent("cgaOptionalServices" + l_objAddressserv.AddressServiceKey);
                                            }

                                            if (l_rRes.IsSuccess)
                                            {
                                                // The parent is set back to this service's
                                                // ColorGroupArea before each loader runs. This keeps
                                                // the loader's controls inside the right area,
                                                // whatever parent the previous loader left set.
                                                l_dynGUI.SetParent("cgaOptionalServices" + l_objAddressserv.AddressServiceKey);
                                                l_rRes += this.LoadQuantityService(l_objAddressserv, l_dynGUI);
                                            }

                                            if (l_rRes.IsSuccess)
                                            {
                                                l_dynGUI.SetParent("cgaOptionalServices" + l_objAddressserv.AddressServiceKey);
                                                l_rRes += this.LoadGarbageService(l_objAddressserv, l_dynGUI);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached when the help lines fail to load. The GroupArea is left as it was.
                    l_rRes += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error
                        , "Unable to load MoveInHelpCollection in RenderOptionalServicesSection().");
                }
            }
            else
            {
                l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                    , "MoveInHelp Collection component is null in RenderOptionalServicesSection().");
            }
            return l_rRes;
        }

        /// <summary>
        /// Renders up to three configured fields from the service options through LoadServiceField,
        /// in the order 1, 2, 3. A field counts as configured when its ServiceFieldKey is above 1
        /// and its MoveInPrompt differs from NullDefault.StringDefault. Each condition also tests
        /// IsSuccess, so a failure stops later fields: if field 1 fails, fields 2 and 3 are skipped
        /// and the failure is returned.
        /// </summary>
        private Result LoadServiceFields(IAddressService p_objAddressService, DynamicGUI p_dgServices, string p_sParentid)
        {
            Result l_rRes = Result.Success;

            // A field whose key is 1 or less is skipped even when it has a prompt.
            if (p_objAddressService.ServiceOptions.ServiceField1.ServiceFieldKey > 1 &&
                p_objAddressService.ServiceOptions.ServiceField1.MoveInPrompt != NullDefault.StringDefault &&
                l_rRes.IsSuccess)
            {
                l_rRes += this.LoadServiceField(p_objAddressService.ServiceOptions.ServiceField1, p_dgServices, p_sParentid);
            }

            if (p_objAddressService.ServiceOptions.ServiceField2.ServiceFieldKey > 1 &&
                p_objAddressService.ServiceOptions.ServiceField2.MoveInPrompt != NullDefault.StringDefault &&
                l_rRes.IsSuccess)
            {
                l_rRes += this.LoadServiceField(p_objAddressService.ServiceOptions.ServiceField2, p_dgServices, p_sParentid);
            }

            if (p_objAddressService.ServiceOptions.ServiceField3.ServiceFieldKey > 1 &&
                p_objAddressService.ServiceOptions.ServiceField3.MoveInPrompt != NullDefault.StringDefault &&
                l_rRes.IsSuccess)
            {
                l_rRes += this.LoadServiceField(p_objAddressService.ServiceOptions.ServiceField3, p_dgServices, p_sParentid);
            }
            return l_rRes;
        }

        /// <summary>
        /// Loads the address services for the account's service address, renders the whole move-in
        /// page from them, and on success marks the account as a TENANT occupant. The account, the
        /// address service collection and the move-in setup all come from CompList by their IDs. If
        /// any of them is missing, an error naming it is returned and nothing is rendered.
        /// </summary>
        private Result LoadMoveInTenantServices(ref bool p_bCanProceedFurther)
        {
            Result l_rRes = Result.Success;

            IAccount l_objAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
            if(l_objAccount != null)
            {
                IAddressServiceCollection l_dscAddressServices = CompList.GetByID(m_ADDRESSSERVICES) as IAddressServiceCollection;
                if (l_dscAddressServices != null)
                {
                    // The setup is only checked for presence here. RenderMoveInServices fetches it
                    // again from CompList itself.
                    IMoveInSetup l_objMoveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;
                    if (l_objMoveInSetup != null)
                    {
                        // load the Tenant Address Services
                        l_rRes += l_dscAddressServices.LoadAddressServices(l_objAccount.Address.AddressKey, true, true);
                        if (l_rRes.IsSuccess)
                        {                  
                            // A load that finds no rows still reports IsSuccess, so IsNoDataFound
                            // is what decides between the tenant render path and the owner-only
                            // path.
                            if (!l_rRes.IsNoDataFound)
                            {
                                // render the Tenant Services
                                l_rRes += RenderMoveInServices(l_dscAddressServices, true);
                                //set the Occupant to TENANT
                                if (l_rRes.IsSuccess)
                                {
                                    // Set only after a successful render.
                                    // RenderOptionalServicesSection later maps TENANT to the
                                    // IsForTenants property when it filters services.
                                    l_objAccount.Occupant = "TENANT";
                                }
                            }
                            else
                            {
                                // If there are no Tenant Services found then no need to render the tenant services and just load the owner
                                // Services.Although the no data found result is being set as success for proper loading of owners Services,
                                // but there is might be a 'Never occupied' scenario as well where no tenant is available for a particular address.
                                l_rRes += RenderMoveInServices(l_dscAddressServices, false);
                                // Passing false makes RenderMoveInServices skip the tenant
                                // provided and optional services and draw the owner-only services
                                // and the occupant-owner summary instead. The occupant is still
                                // set to TENANT on success.
                                if (l_rRes.IsSuccess)
                                {
                                    l_objAccount.Occupant = "TENANT";
                                }
                            }
                        }
                    }
                    else
                    {
                        l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                            , "MoveInSetup object not found in LoadMoveInTenantServices().");
                    }
                }
                else
                {
                    l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                        , "AddressServices object not found in LoadMoveInTenantServices().");
                }
            }
            else
            {
                l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                    , "Account object not found in LoadMoveInTenantServices().");
            }
   

            return l_rRes;
        }

        /// <summary>
        /// Writes a two-label summary into GroupArea p_iGroupAreaCount that lists the services of
        /// the latest OWNER account on the given address. A new account component and a new account
        /// service collection are created here rather than taken from CompList. When no owner
        /// account is found, or the owner has no services, the method returns without drawing
        /// anything.
        /// </summary>
        private Result RenderOccupantOwnerServices(int p_iAddressKey, int p_iGroupAreaCount)
        {
            Result l_rRes = Result.Success;
            StringBuilder detailsBuilder = new StringBuilder();

            IAccount l_objOwnerAccount = NewComponent(m_ACCOUNTMoniker, this.CurrentUser) as IAccount;

            if (l_objOwnerAccount != null)
            {
                // Loads the latest Owner Account, whose Service Address Key matches with the param passed in.
                l_rRes += l_objOwnerAccount.LoadLatestAccountOnAddress(p_iAddressKey, "OWNER");

                // A missing owner account gives IsNoDataFound, which skips the summary and adds no
                // error.
                if (l_rRes.IsSuccess && !l_rRes.IsNoDataFound)
                {
                    IAccountServiceCollection l_dscAccountServices
                        = NewComponent(m_ACCOUNTSERVICESMoniker, this.CurrentUser) as IAccountServiceCollection;

                    if (l_dscAccountServices != null)
                    {
                        // Get all the Account Services for an Owner only.
                        l_rRes += l_dscAccountServices.LoadAccountServices(l_objOwnerAccount.AccountKey, true, false);

                        // An empty service collection skips the whole summary, so the GroupArea
                        // keeps whatever it already held.
                        if (l_rRes.IsSuccess && l_dscAccountServices.Count > 0)
                        {
                            // The prefix written here is 50 characters: five &nbsp; entities (30)
                            // plus "You will receive <B>" (20).
                            detailsBuilder.AppendFormat("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
                            detailsBuilder.AppendFormat("You will receive <B>");

                            //Get the common string of the service added in fomrt of A, B and C.
                            detailsBuilder.Append((GetMoveinSummaryServiceString(l_dscAccountServices)).ToString());

                            if (detailsBuilder.Length > 20)
                            {
                                //Code to remove the comma and space at the end
                                detailsBuilder.Remove(detailsBuilder.ToString().Length - 2, 2);
                                // With a summary of "Water, Sewer, Gas, " the trim leaves "Water,
                                // Sewer, Gas". The last comma, the one before " Gas", then becomes
                                // the joiner, giving "Water, Sewer</B> and <B> Gas". A single
                                // "Water, " trims to "Water", which has no comma, so IndexOf
                                // returns -1 and nothing is replaced.
                                int l_lastIndex = detailsBuilder.ToString().LastIndexOf(",");
                                int l_firstIndex = detailsBuilder.ToString().IndexOf(',');
                                // Calling Replace with a start index and a count of 1 changes only
                                // the last comma; any earlier commas stay as they are.
                                if (l_firstIndex > 0)
                                {
                                    // To Add the and between A, B and C
                                    detailsBuilder.Replace(",", "</B> and <B>", l_lastIndex, 1);
                                }

                                // Plural wording is used when the text holds the "and" joiner
                                // put between two services above.
                                Boolean l_bManyServices = detailsBuilder.ToString().Contains("</B> and <B>");

                                // The plural case ends "... and <B> Gas </B>services.", and the
                                // single case ends "Water </B>service.".
                                if (l_bManyServices)
                                {
                                    detailsBuilder.AppendFormat(" </B>services.");
                                }
                                else
                                {
                                    detailsBuilder.AppendFormat(" </B>service.");
                                }

                                if (l_rRes.IsSuccess)
                                {
                                    // The GroupArea is found by the same naming scheme as the
                                    // other sections, m_MOVEINOWNERGroupArea plus its number. It
                                    // is cleared so the summary replaces anything drawn there
                                    // earlier.
                                    GroupArea l_objGroupArea = (GroupArea)FindControl(m_MOVEINOWNERGroupArea + p_iGroupAreaCount);
                                    if (l_objGroupArea != null)
                                    {
                                        l_objGroupArea.Controls.Clear();
                                        DynamicGUI l_dynGUI = new DynamicGUI(l_objGroupArea);

                                        if (l_dynGUI != null)
                                        {
                                            l_dynGUI.SetToDefaultParent();

                                            // The first label holds the built sentence. The second
                                            // label, under m_OCCUPANTSERVICESMESSAGELabel, uses
                                            // the same plural test to choose its wording about
                                            // billing to the owner.
                                            l_rRes += l_dynGUI.AddLabel(m_OCCUPANTMESSAGELabel,
                                                                              detailsBuilder.ToString(),
                                                                              NullDefault.StringDefault,
                                                                              true,
                                                                              DynamicGUI.ControlAlignment.Left, true,
                                                                              0,
                                                                              NullDefault.StringDefault, true);

                                            if (l_rRes.IsSuccess)
                                            {
                                                if (l_bManyServices)
                                                {
                                                    l_rRes += l_dynGUI.AddLabel(m_OCCUPANTSERVICESMESSAGELabel,
                                                                               "<B><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;These Services are billed to the owner.</B>",
                                                                               NullDefault.StringDefault,
                                                                               true,
                                                                               DynamicGUI.ControlAlignment.Left, true,
                                                                               0,
                                                                               NullDefault.StringDefault, true);
                                                }
                                                else
                                                {
                                                    l_rRes += l_dynGUI.AddLabel(m_OCCUPANTSERVICESMESSAGELabel,
                                                                               "<B><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;This Service is billed to the owner.</B>",
                                                                               NullDefault.StringDefault,
                                                                               true,
                                                                               DynamicGUI.ControlAlignment.Left, true,
                                                                               0,
                                                                               NullDefault.StringDefault, true);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                                            , "Could not find the Owner Services GroupArea in RenderOccupentOwnerServices().");
                                    }
                                }
                            }
                            else
                            {
                                detailsBuilder = new StringBuilder();
                                detailsBuilder.Append("You will receive no service.");
                            }
                        }
                    }
                    else
                    {
                        l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                            , "AccountService Collection component is null in RenderOccupentOwnerServices().");
                    }
                }
            }
            else
            {
                l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                    , "Account Collection component is null in RenderOccupentOwnerServices().");
            }
            return l_rRes;
        }

        /// <summary>
        /// Lays out the move-in page in the order set by the move-in setup, giving each section the
        /// next numbered GroupArea. p_bTenantServices chooses between drawing the tenant provided
        /// and optional services from p_objAddressServices, and an owner-only path that ends with
        /// RenderOccupantOwnerServices. When the setup exists, business type services are rendered
        /// exactly once, inside or after the loop. The direct debit heading follows only if
        /// everything has succeeded.
        /// </summary>
        private Result RenderMoveInServices(IAddressServiceCollection p_objAddressServices, bool p_bTenantServices)
        {
            Result l_rRes = Result.Success;

            IMoveInSetup l_objMoveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;
            
            // Number of the last GroupArea used. It starts at 1 and is raised before each section,
            // so the first section drawn fills GroupArea 2. The date, contact and business type
            // renderers take it by ref and may advance it further.
            int l_iMoveInServicesGroupAreaCount = 1;
            bool l_bMoveinSection = false;
            // Records whether a provided-services title has been added. RenderProvidedServices
            // adds its title at most once, and the flag's state is passed on to
            // RenderOwnerOnlyProvidedServices.
            bool l_bProvidedServicesTitleFlag = NullDefault.BoolDefault ;
            bool l_bOptionalServicesTitleFlag = NullDefault.BoolDefault;
            Boolean l_bOccupantOwnerService = NullDefault.BoolDefault;
            bool l_bProvidedsectionFlag = NullDefault.BoolDefault;
            int l_iGroupAreaOccupantCount = NullDefault.IntDefault;

            // The MoveInAccountGroupArea control is swapped into uccContainsGroupArea before any
            // section is drawn; the section renderers then find their GroupAreas by name with
            // FindControl.
            if (l_objMoveInSetup != null)
            {
                // Load up the MoveInAccountGroupArea Control
                l_rRes += this.SwapView("uccContainsGroupArea", this.PagePath + "/" + "MoveInAccountGroupArea.ascx");

                // Positions 1 to 5 are tried in turn, and each one is compared with the section
                // orders in a fixed chain, so a position triggers at most one section. If two
                // sections share an order number, only the first in the chain is drawn, and a
                // section whose order falls outside 1 to 5 is never drawn here. With orders
                // contact 1, date 2 and provided 3, contact fills GroupArea 2, date fills 3 and
                // provided fills 4, provided no ref call advances the counter.
                for (int l_iSortPosition = 1; l_iSortPosition <= 5; l_iSortPosition++)
                {
                    //Move In Date Section
                    if (l_iSortPosition == l_objMoveInSetup.OrderForMoveInDateSection)
                    {
                        l_iMoveInServicesGroupAreaCount++;
                        l_rRes += RenderMoveInDateSection(l_objMoveInSetup, ref l_iMoveInServicesGroupAreaCount);
                    }
                    //Contact Section
                    else if (l_iSortPosition == l_objMoveInSetup.OrderForContactSection)
                    {
                        l_iMoveInServicesGroupAreaCount++;
                        l_rRes += RenderContactSection(l_objMoveInSetup, ref l_iMoveInServicesGroupAreaCount);
                    }

                    //Provide Services Section
                    else if (l_iSortPosition == l_objMoveInSetup.OrderForProvidedServicesSection)
                    {
                        // Rendering GroupArea Services Section in Move in Applet
                        l_iMoveInServicesGroupAreaCount++;
                        // Tenant path: provided tenant services go into the current GroupArea, and
                        // owner-only services follow them.
                        if (p_bTenantServices)
                        {
                            // Render Provided services of Tenant only if there are any tenant services available.
                            l_rRes += RenderProvidedServices(p_objAddressServices, l_iMoveInServicesGroupAreaCount, ref l_bProvidedServicesTitleFlag);
                            if (l_rRes.IsSuccess)
                            {
                                // if tenant Services are available, just render owner services.
                                if (l_bProvidedServicesTitleFlag)
                                {
                                    // A title means RenderProvidedServices used the current
                                    // GroupArea, so the owner-only services move to the next one.
                                    // Without a title the current area, left empty after clearing,
                                    // is reused.
                                    l_iMoveInServicesGroupAreaCount++;
                                }
                                l_rRes += RenderOwnerOnlyProvidedServices(l_iMoveInServicesGroupAreaCount, ref l_bProvidedServicesTitleFlag);
                            }
                        }
                        else
                        {
                            // If there are no tenant services loaded for any reason, render only owner services.
                            l_rRes += RenderOwnerOnlyProvidedServices(l_iMoveInServicesGroupAreaCount, ref l_bProvidedServicesTitleFlag);
                            l_bOccupantOwnerService = true;
                            // The occupant summary gets the GroupArea after the owner-only one,
                            // and both counters take that number. For example, owner-only services
                            // in 4 give 5 for the summary, which RenderOccupantOwnerServices fills
                            // after the loop.
                            l_iGroupAreaOccupantCount = l_iMoveInServicesGroupAreaCount = l_iMoveInServicesGroupAreaCount + 1;
                        }
                    }

                    //Optional Services Section
                    else if (l_iSortPosition == l_objMoveInSetup.OrderForOptionalServicesSection)
                    {
                        l_iMoveInServicesGroupAreaCount++;
                        if (p_bTenantServices)
                        {
                            // Render Optional Services of Tenant only if there are any tenant services available
                            l_rRes += RenderOptionalServices(p_objAddressServices, l_iMoveInServicesGroupAreaCount, ref l_bOptionalServicesTitleFlag);
                        }
                        // Optional services are skipped on the owner-only path, but business type
                        // services still follow at this point. l_bMoveinSection records that they
                        // were drawn so the step after the loop does not repeat them.
                        if (l_rRes.IsSuccess) 
                        {
                            l_bMoveinSection = true;
                            //Render Business Type Services after the Optional Services Section is rendered.
                            l_rRes += RenderBusinessTypeServicesSection(ref l_iMoveInServicesGroupAreaCount, ref l_bProvidedsectionFlag);
                        }
                    }
                }
                // Also reached when the optional section's order lies outside 1 to 5, or when its
                // render failed, because the flag is set only after a success.
                if (!l_bMoveinSection)
                {
                    l_bMoveinSection = true;
                    //Render Business Type Services if Move In Section order is not set properly in the Move In Setup.
                    l_rRes += RenderBusinessTypeServicesSection(ref l_iMoveInServicesGroupAreaCount, ref l_bProvidedsectionFlag);
                }
                //Render Final Direct Debit Message
                if (l_rRes.IsSuccess)
                {
                    // Drawn only when every step above succeeded.
                    l_rRes += RenderDirectDebitHeading();
                }
            }
            else
            {
                l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                    , "MoveInSetup object not found in RenderMoveInServices().");
            }

            //Render Services for Occupant Owner only if Tenant's Services are not available.
            if (l_bOccupantOwnerService) 
            {
                // Runs after the sort loop, so the summary goes into the GroupArea number saved at
                // the owner-only step. The applet's account is used only for its address key.
                IAccount l_objAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
                if (l_objAccount != null)
                {
                    l_rRes += this.RenderOccupantOwnerServices(l_objAccount.Address.AddressKey, l_iGroupAreaOccupantCount);
                }
                else
                {
                    l_rRes += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error
                        , "Account Object Not found in RenderMoveInServices().");
                }
            }
            return l_rRes;
        }

        /// <summary>
        /// Clears GroupArea p_iMoveInServicesGroupAreaCount and adds one ColorGroupArea for each
        /// group of address services with Included availability. Each area is titled with the
        /// service name, plus a count when several services share that name.
        /// p_bProvidedServicesTitleFlag is set to true when the section title is added, which
        /// happens at most once, and that value carries back to RenderMoveInServices. A missing
        /// GroupArea returns success with nothing drawn.
        /// </summary>
        private Result RenderProvidedServices(IAddressServiceCollection p_objAddressServices, int p_iMoveInServicesGroupAreaCount, ref bool p_bProvidedServicesTitleFlag)
        {
            Result l_rRes = Result.Success;
            
            GroupArea l_caGroupAreaControl = this.FindControl(m_MOVEINOWNERGroupArea + p_iMoveInServicesGroupAreaCount) as GroupArea;

            if (l_caGroupAreaControl != null)
            {
                l_caGroupAreaControl.Controls.Clear();

                DynamicGUI l_dynGUI = new DynamicGUI(l_caGroupAreaControl);

                l_dynGUI.SetToDefaultParent();
                // A list copy lets each group be matched back to its address services by
                // ServiceOptionsKey.
                List<IAddressService> adList = p_objAddressServices.Cast<IAddressService>().ToList();

                //Grouping the different services with the same name and appending the count value with them.
                IEnumerable<GroupedService> groupedServices = GetGroupedService(p_objAddressServices);

                foreach (var item in groupedServices)
                {
                    // Each group is drawn from the first address service with its options key.
                    // That service's AddressServiceKey names the group's controls, and its options
                    // supply the availability, title, notes and help link.
                    var address = adList.FirstOrDefault(x => x.ServiceOptions.ServiceOptionsKey == item.ServiceOptionsKey);
                    if (address.ServiceOptions.Availability.Equals(ServiceAvailability.Included))
                    {
                        if (!p_bProvidedServicesTitleFlag)
                        {
                            //Add Title to Provided Services Section
                            l_rRes += this.CreateProvidedServicesTitle(p_iMoveInServicesGroupAreaCount);
                            // The flag is set right after the title call. The IsSuccess test below
                            // then skips this group, and every later one, once any step has
                            // failed.
                            p_bProvidedServicesTitleFlag = true;
                        }
                        if (l_rRes.IsSuccess)
                        {
                            string l_sServiceDesc = address.ServiceOptions.ServiceDefinition.Service;
                            if (item.Count > 1)
                            {
                                // A group of three same-named services called "Water" becomes
                                // "Water(x3)". A single service keeps its plain name.
                                l_sServiceDesc = string.Format(l_sServiceDesc + "(x{0})", item.Count);
                            }
                            ColorGroupArea l_cga = null;

                            // Create the color groupArea to hold the Provided Services
                            l_rRes += CreateColorGroupArea("cgaProvidedServices" + address.AddressServiceKey,
                                l_sServiceDesc, (ColorGroupArea.TitleBarColor)address.ServiceOptions.TitleBarColor, out l_cga);

                            if (l_rRes.IsSuccess)
                            {
                                // A knowledge base key above 1 adds a Learn More header button
                                // that passes the key to OnClickHelpLink.
                                if (address.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey > 1)
                                {
                                    Button l_lnkLearnMore = null;

                                    l_rRes += CreateButton("btProvidedServiceLearnMore" + address.AddressServiceKey, NullDefault.StringDefault,
                                        "OnClickHelpLink", false,
                                        NullDefault.StringDefault,
                                        @"Billing\Account\Move In Account\LearnMore.gif",
                                        @"Billing\Account\Move In Account\LearnMore_mouseover.gif",
                                        @"Billing\Account\Move In Account\LearnMore.gif",
                                        "Learn More Help Link on this Service", out l_lnkLearnMore);

                                    // The button is configured and attached only when its creation
                                    // succeeded.
                                    if (l_rRes.IsSuccess)
                                    {
                                        l_lnkLearnMore.ServerRuleParameter = Converter.CastToString(address.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey);
                                        l_cga.PositionedControls.Add(l_lnkLearnMore);
                                        l_cga.HeaderButtons.Add("btProvidedServiceLearnMore" + address.AddressServiceKey);
                                    }
                                }

                                if (l_rRes.IsSuccess)
                                {
                                    // renders to the Move In GroupArea
                                    l_dynGUI.SetToDefaultParent();
                                    // render the CGA
                                    l_rRes += l_dynGUI.AddColorGroupArea(l_cga);

                                    // inside the CGA, add the items specific to the Service
                                    l_dynGUI.SetParent("cgaProvidedServices" + address.AddressServiceKey);

                                    string sCGAObjectName = "cgaProvidedServices" + address.AddressServiceKey;
                                    // Counts the labels placed in this area so far. It rises by
                                    // one per label, and a value above zero makes the next label
                                    // start with <BR>.
                                    int l_iNoteCount = NullDefault.IntDefault;
                                    string l_sLineBreak = NullDefault.StringDefault;

                                    // Show MoveInNotes
                                    if (address.ServiceOptions.MoveInNotes != NullDefault.StringDefault)
                                    {
                                        l_rRes += l_dynGUI.AddLabel("lblProvidedMoveInNote" + address.AddressServiceKey
                                            , address.ServiceOptions.MoveInNotes, true, "Move In Note for Service Option", NullDefault.StringDefault
                                            , true, ColorGroupArea.DefaultWidth, NullDefault.IntDefault, NullDefault.IntDefault);

                                        l_iNoteCount += 1;
                                    }

                                    // Show the MoveInInstructions
                                    var instructions = adList.Where(x => x.ServiceOptions.ServiceOptionsKey == item.ServiceOptionsKey &&
                                        !String.IsNullOrEmpty(x.MoveInInstructions))
                                        .Select(y => y.MoveInInstructions).Distinct();

                                    // Instructions are gathered from every address service in the
                                    // group, not only the first; empty ones are dropped and
                                    // duplicates are shown once. Each label's ID adds "_" and the
                                    // running count, which keeps IDs unique within the group, and
                                    // the count is also passed as the label's last argument.
                                    foreach (string instruction in instructions)
                                    {
                                        if (l_iNoteCount > 0)
                                        {
                                            l_sLineBreak = "<BR>";
                                        }
                                        else
                                        {
                                            l_sLineBreak = "";
                                        }

                                        l_rRes += l_dynGUI.AddLabel("lblProvidedMoveInNote" + address.AddressServiceKey +
                                            "_" + l_iNoteCount,
                                            l_sLineBreak + instruction, true, "Move In Note for Service Option",
                                            NullDefault.StringDefault, true, ColorGroupArea.DefaultWidth, NullDefault.IntDefault, l_iNoteCount);

                                        l_iNoteCount += 1;
                                    }

                                    // The fields, quantity and garbage loaders share this
                                    // DynamicGUI, so the parent is set back to this service's
                                    // ColorGroupArea before each of them runs, keeping their
                                    // controls inside the group's area.
                                    if (l_rRes.IsSuccess)
                                    {
                                        //render to the cga
                                        l_dynGUI.SetParent("cgaProvidedServices" + address.AddressServiceKey);
                                        //load the service fields
                                        l_rRes += this.LoadServiceFields(address, l_dynGUI, sCGAObjectName);

                                        //render to the cga
                                        l_dynGUI.SetParent("cgaProvidedServices" + address.AddressServiceKey);
                                    }

                                    if (l_rRes.IsSuccess)
                                    {
                                        //render to the cga
                                        l_dynGUI.SetParent("cgaProvidedServices" + address.AddressServiceKey);
                                        //load the quantity service
                                        l_rRes += this.LoadQuantityService(address, l_dynGUI);
                                    }

                                    if (l_rRes.IsSuccess)
                                    {
                                        //render to the cga
                                        l_dynGUI.SetParent("cgaProvidedServices" + address.AddressServiceKey);
                                        //load the garbage service
                                        l_rRes += this.LoadGarbageService(address, l_dynGUI);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return l_rRes;
        }

        #endregion

    }
}
