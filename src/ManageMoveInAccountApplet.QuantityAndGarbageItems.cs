/*
 * Draws the quantity and garbage prompts of the move-in page and keeps the user's picks in one
 * DataTable held in page state under m_SVQuantityTable, where rows are told apart by FieldType 'Q'
 * or 'G', FieldKey and Key. LoadQuantityService and LoadGarbageService set up one group area per
 * service option and pass each prompted field to a per-field loader such as LoadQuantityField.
 * That loader adds the prompt text and help links, then adds links by prompt type, reading the
 * state table to repeat any additional entries. The click and radio handlers take key parts from
 * VContext.SourceID, then add, update, delete or renumber rows in that table and save it back; the
 * click handlers also redraw the service option through SwapQuantityField or SwapGarbageField.
 * OnNumericValueChange checks numeric range boxes against their min/max labels and writes their
 * sum to a total box.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CRM;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Billing;


namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for ManageMoveInAccount applet.
	/// </summary>
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
		#region Event Handling Methods

		/// <summary>
		/// Appends one more quantity entry for a field. SourceID is split on commas and parts 1 to
		/// 3 are read as the entry key, the field key and the service option key, so "x,2,15,7"
		/// gives key 2, field 15 and service option 7; part 0 is not read. If no table is held in
		/// state, nothing changes and Success is returned.
		/// </summary>
		public Result OnClickQuantityAdditional()
		{
			//Parameter comes from the ControlID and KeyIdentifier
			Result okResult = Result.Success;
			string[] param = VContext.SourceID.Split( ',' );
			string key			= param[1];
			string fieldKey		= param[2];
			string serviceOptionKey		= param[3];

			DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
			if (dtSource != null)
			{
				// A new item collection is loaded for the field only to find its default item. A
				// null component adds a NULLComponent error, which also skips the redraw below.
				IQuantityItemCollection quantityItems = NewComponent(m_QUANTITYITEMSMoniker, CurrentUser) as IQuantityItemCollection;
				if (quantityItems != null)
				{
					quantityItems.QuantityField = Converter.CastToInt(fieldKey);
					okResult += quantityItems.Load();
					if (okResult.IsSuccess)
					{
						//get value default quantity item key
						foreach (IQuantityItem item  in quantityItems)
						{
							if (item.IsDefault)
							{
								// The values are positional and must follow the table's column
								// order: field key, default item key, type 'Q', the two flag
								// values, then the entry key. Only the first item marked IsDefault
								// is used. If no item is default, no row is added, but the table
								// is still saved.
								dtSource.Rows.Add( new object[] {
																	  Converter.CastToInt( fieldKey ),
																	  item.QuantityItemKey,
																	  "Q",
																	  "Y",
																	  "N",
																	  Converter.CastToInt(key) });
								break;
							}
						}
						// The changed table is put back into state so that the redraw and later
						// handlers read the new row.
						SaveStateValue(m_SVQuantityTable,dtSource);
					}
				}
				else
				{
					okResult +=new Result(this, ResultCodesApplet.NULLComponent,
						ResultSeverity.Error, "Quantity Item Collection  component is null in OnClickQuantityAdditional().");
				}

				if (okResult.IsSuccess)
				{
					// The service option is redrawn only when loading succeeded, so that the new
					// entry shows on the page.
					okResult+=SwapQuantityField(Converter.CastToInt(serviceOptionKey));
				}
			}
			
			return okResult;
		}

		/// <summary>
		/// Garbage counterpart of OnClickQuantityAdditional, with the same SourceID layout. The row
		/// it adds has type 'G' and the default garbage item key, and the redraw goes through
		/// SwapGarbageField.
		/// </summary>
		public Result OnClickGarbageAdditional()
		{
			//Parameter comes from the ControlID and KeyIdentifier
			Result okResult = Result.Success;
			string[] param = VContext.SourceID.Split( ',' );
			string key			= param[1];
			string fieldKey		= param[2];
			string serviceOptionKey		= param[3];

			DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
			if (dtSource != null)
			{
				// A null garbage item component adds a NULLComponent error and skips the redraw.
				IGarbageItemCollection garbageItems = NewComponent(m_GARBAGEITEMSMoniker, CurrentUser) as IGarbageItemCollection;
				if (garbageItems != null)
				{
					garbageItems.GarbageField = Converter.CastToInt(fieldKey);
					okResult += garbageItems.Load();
					if (okResult.IsSuccess)
					{
						//get value default garbage item key
						foreach (IGarbageItem item  in garbageItems)
						{
							if (item.IsDefault)
							{
								dtSource.Rows.Add( new object[] {
																	  Converter.CastToInt( fieldKey ),
																	  item.GarbageItemKey,
																	  "G",
																	  "Y",
																	  "N",
																	  Converter.CastToInt(key) });
								break;
							}
						}
						SaveStateValue(m_SVQuantityTable,dtSource);
					}
				}
				else
				{
					okResult +=new Result(this, ResultCodesApplet.NULLComponent,
						ResultSeverity.Error, "GarbageItem Collection  component is null in OnClickGarbageAdditional().");
				}

				if (okResult.IsSuccess)
				{
					okResult+=SwapGarbageField(Converter.CastToInt(serviceOptionKey));
				}
			}
			
			return okResult;
		}

		/// <summary>
		/// Removes one quantity entry and closes the gap in the numbering. Rows matching the field,
		/// the key and type 'Q' are deleted, then each later entry of that field has its Key
		/// lowered by one. With entries 1, 2 and 3, cancelling 2 deletes it and 3 becomes 2. The
		/// service option is redrawn whether or not a row matched.
		/// </summary>
		public Result OnClickQuantityCancel()
		{
			Result okResult = Result.Success;
			
			//Parameter comes from the ControlID and KeyIdentifier
			string[] param = VContext.SourceID.Split( ',' );
			string key			= param[1];
			string fieldKey		= param[2];
			string serviceOptionKey		= param[3];

			DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
			if (dtSource != null)
			{
				// The SourceID parts are placed as quoted values inside a DataTable filter
				// expression.
				DataRow[] filteredRow = dtSource.Select("FieldKey = '" + fieldKey + "' AND Key = '" + key + "' AND FieldType = 'Q'");
				if (filteredRow.Length > 0)
				{
					foreach (DataRow row in filteredRow)
					{
						// Delete only marks the rows. The Select below returns current rows by
						// default, so it no longer includes them.
						row.Delete();
					}

					// Only entries with a Key above the cancelled one are shifted; lower keys stay
					// as they are.
					DataRow[] additionalFilteredRow = dtSource.Select("FieldKey = '" + fieldKey + "' AND Key > '" + key + "' AND FieldType = 'Q'");
					foreach (DataRow row in additionalFilteredRow)
					{
						row["Key"] = Converter.CastToInt(row["Key"]) - 1;
					}
					// The table is saved only when something was deleted; otherwise the state is
					// left as it was.
					SaveStateValue(m_SVQuantityTable, dtSource);
				}

				okResult+=SwapQuantityField(Converter.CastToInt(serviceOptionKey));
			}
			return okResult;
		}

		/// <summary>
		/// Garbage counterpart of OnClickQuantityCancel. It deletes the matching type 'G' rows,
		/// lowers the keys of later garbage entries of the field by one, and redraws through
		/// SwapGarbageField.
		/// </summary>
		public Result OnClickGarbageCancel()
		{
			Result okResult = Result.Success;
			
			//Parameter comes from the ControlID and KeyIdentifier
			string[] param = VContext.SourceID.Split( ',' );
			string key			= param[1];
			string fieldKey		= param[2];
			string serviceOptionKey		= param[3];

			DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
			if (dtSource != null)
			{
				DataRow[] filteredRow = dtSource.Select("FieldKey = '" + fieldKey + "' AND Key = '" + key + "' AND FieldType = 'G'");
				if (filteredRow.Length > 0)
				{
					foreach (DataRow row in filteredRow)
					{
						row.Delete();
					}

					DataRow[] additionalFilteredRow = dtSource.Select("FieldKey = '" + fieldKey + "' AND Key > '" + key + "' AND FieldType = 'G'");
					foreach (DataRow row in additionalFilteredRow)
					{
						row["Key"] = Converter.CastToInt(row["Key"]) - 1;
					}
					SaveStateValue(m_SVQuantityTable,dtSource);
				}

				okResult+=SwapGarbageField(Converter.CastToInt(serviceOptionKey));
			}
			return okResult;
		}

		/// <summary>
		/// Records the item the user picked from a quantity text link. SourceID parts 1 to 3 give
		/// the entry key, the item key and the field key. An existing row for that field, key and
		/// type 'Q' gets the new item key and is marked selected; otherwise a new row is added. The
		/// table is then saved and the service option redrawn, so the choice shows.
		/// </summary>
		public Result OnClickQuantityItemLink()
		{
			Result okResult = Result.Success;
			
			//Parameter comes from the ControlID and KeyIdentifier
			string[] param = VContext.SourceID.Split( ',' );
			string key					= param[1];
			string itemkey				= param[2];
			string fieldKey				= param[3];
			// This handler needs a fifth id part: the service option whose fields are redrawn.
			string serviceOptionKey		= param[4];
			
			DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
			if (dtSource != null)
			{
				DataRow[] filteredRow = dtSource.Select("FieldKey = '" + fieldKey + "' AND Key = '" + key + "' AND FieldType = 'Q'");
				if (filteredRow.Length > 0)
				{
					// Only the first matching row is updated; any other matches keep their old
					// item.
					filteredRow[0]["ItemKey"] = itemkey;
					filteredRow[0]["Selected"] = 'Y';
				}
				else
				{
					// The new row has both flag values 'Y'. The field key and entry key go in as
					// the SourceID strings and the item key as an int, in the table's column
					// order.
					dtSource.Rows.Add( new object[] {
														  fieldKey,
														  Converter.CastToInt(itemkey),
														  "Q",
														  "Y",
														  "Y",
														  key });
				}
			
				SaveStateValue(m_SVQuantityTable,dtSource);

				okResult+=SwapQuantityField(Converter.CastToInt(serviceOptionKey));
				
			}
			
			return okResult;
		}

		/// <summary>
		/// Garbage counterpart of OnClickQuantityItemLink. It reads the same five SourceID parts,
		/// updates or adds a type 'G' row, saves the table and redraws through SwapGarbageField.
		/// </summary>
		public Result OnClickGarbageItemLink()
		{
			Result okResult = Result.Success;
			
			//Parameter comes from the ControlID and KeyIdentifier
			string[] param = VContext.SourceID.Split( ',' );
			string key					= param[1];
			string itemkey				= param[2];
			string fieldKey				= param[3];
			string serviceOptionKey		= param[4];
			
			DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
			if (dtSource != null)
			{
				DataRow[] filteredRow = dtSource.Select("FieldKey = '" + fieldKey + "' AND Key = '" + key + "' AND FieldType = 'G'");
				if (filteredRow.Length > 0)
				{
					filteredRow[0]["ItemKey"] = itemkey;
					filteredRow[0]["Selected"] = 'Y';
				}
				else
				{
					dtSource.Rows.Add( new object[] {
														  fieldKey,
														  Converter.CastToInt(itemkey),
														  "G",
														  "Y",
														  "Y",
														  key });
				}
			
				SaveStateValue(m_SVQuantityTable,dtSource);

				okResult+=SwapGarbageField(Converter.CastToInt(serviceOptionKey));
				
			}
			
			return okResult;
		}

		#endregion
		#region QuantityField Methods

		/// <summary>
		/// Applies a Yes/No radio pick to the state table in the same way as
		/// OnClickQuantityItemLink. It reads the entry key, item key and field key from SourceID
		/// parts 1 to 3, does not read a service option and does not redraw the page.
		/// </summary>
		public Result OnQuantityRadioSelectRule()
		{
			Result okResult = Result.Success;
			
			//Parameter comes from the ControlID and KeyIdentifier
			string[] param = VContext.SourceID.Split( ',' );

			string key			= param[1];
			string itemkey		= param[2];
			string fieldKey		= param[3];
			
			DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
			if (dtSource != null)
			{
				// The first row found for the field, key and type 'Q' gets the item key and
				// Selected 'Y'. If no row is found, a row is added with both flag values 'Y'.
				DataRow[] filteredRow = dtSource.Select("FieldKey = '" + fieldKey + "' AND Key = '" + key+ "' AND FieldType = 'Q'");
				if (filteredRow.Length > 0)
				{
					filteredRow[0]["ItemKey"] = itemkey;
					filteredRow[0]["Selected"] = 'Y';
				}
				else
				{
					dtSource.Rows.Add( new object[] {
														  fieldKey,
														  Converter.CastToInt(itemkey),
														  "Q",
														  "Y",
														  "Y",
														  key });
				}
			}
			SaveStateValue(m_SVQuantityTable,dtSource);

			return okResult;
		}

		/// <summary>
		/// Garbage counterpart of OnQuantityRadioSelectRule. It updates or adds a type 'G' row and
		/// does not redraw.
		/// </summary>
		public Result OnGarbageRadioSelectRule()
		{
			Result okResult = Result.Success;
			
			//Parameter comes from the ControlID and KeyIdentifier
			string[] param = VContext.SourceID.Split( ',' );

			string key			= param[1];
			string itemkey		= param[2];
			string fieldKey		= param[3];
			
			DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
			if (dtSource != null)
			{
				DataRow[] filteredRow = dtSource.Select("FieldKey = '" + fieldKey + "' AND Key = '" + key + "' AND FieldType = 'G'");
				if (filteredRow.Length > 0)
				{
					filteredRow[0]["ItemKey"] = itemkey;
					filteredRow[0]["Selected"] = 'Y';
				}
				else
				{
					dtSource.Rows.Add( new object[] {
														  fieldKey,
														  Converter.CastToInt(itemkey),
														  "G",
														  "Y",
														  "Y",
														  key });
				}
			}
			SaveStateValue(m_SVQuantityTable,dtSource);

			return okResult;
		}

		/// <summary>
		/// Validates the range boxes of a numeric quantity prompt and adds them up. SourceID is
		/// split on underscores and its last three parts are the key, the number of range boxes and
		/// a current key. For example, "ebRange2_15_3_1" gives key 15, totalCount 3 and currentKey
		/// 1.
		/// </summary>
		public Result OnNumericValueChange()
		{
			Result okResult = Result.Success;

			//Parameter comes from the KeyIdentifier
			string[] param = VContext.SourceID.Split( '_' );

			int key			= NullDefault.IntDefault;
			int totalCount	= NullDefault.IntDefault;
			int currentKey	= NullDefault.IntDefault;
			int totalValue	= NullDefault.IntDefault;
			bool validate	= true;

			if (param.Length > 0)
			{
				key			= Converter.CastToInt(param[param.Length - 3]);
				totalCount	= Converter.CastToInt(param[param.Length - 2]);
				currentKey	= Converter.CastToInt(param[param.Length - 1]);
			}

			// Both arrays are sized by totalCount. The loop runs i from 1 to totalCount and stores
			// each value at index i-1.
			Object[] rangeValues	= new Object[totalCount];
			Object[] minMaxValues	= new Object[totalCount];

			//get all ranges value
			for (int i=1; i <= totalCount; i++)
			{
				// Each box is found by rebuilding its name as
				// ebRange{i}_{key}_{totalCount}_{currentKey}. A box that yields null is skipped
				// and adds nothing to the total.
				rangeValues[i-1] = GetControlValueContaining("ebRange" + i + "_" + key + "_" + totalCount + "_" + currentKey);

				if (rangeValues[i-1] != null)
				{
					// The matching label lblMinMaxRange{i}_{key} holds the bounds as min_max,
					// which is split on '_' into minmax[0] and minmax[1].
					minMaxValues[i-1] = GetControlValueContaining("lblMinMaxRange" + i + "_" + key);
					string[] minmax = Converter.CastToString(minMaxValues[i-1]).Split('_');

					// A value below the minimum shows MinValidate for that box, moves focus to it
					// and stops checking the remaining boxes, so no total is written. With bounds
					// 1_10, a value of 0 stops here.
					if (Converter.CastToInt(rangeValues[i-1]) < Converter.CastToInt(minmax[0]))
					{
						okResult += DisplayMessage( "MinValidate", GetDecoratedName("ebRange" + i + "_" + key + "_" + totalCount + "_" + currentKey));
						okResult += Page.AddCommand(new CmdSetFocus(GetDecoratedName("ebRange" + i + "_" + key + "_" + totalCount + "_" + currentKey)));
						validate = false;
						break;
					}

					// A maximum of 0 means there is no upper bound. With bounds 1_10, a value of
					// 12 shows MaxValidate; with bounds 1_0, the same value passes.
					if (Converter.CastToInt(rangeValues[i-1]) > Converter.CastToInt(minmax[1]) && Converter.CastToInt(minmax[1]) != 0)
					{
						okResult += DisplayMessage( "MaxValidate", GetDecoratedName("ebRange" + i + "_" + key + "_" + totalCount + "_" + currentKey));
						okResult += Page.AddCommand(new CmdSetFocus(GetDecoratedName("ebRange" + i + "_" + key + "_" + totalCount + "_" + currentKey)));
						validate = false;
						break;
					}

					if (okResult.IsSuccess)
					{
						if (validate)
						{
							// Accepted values are added to totalValue, which starts at
							// NullDefault.IntDefault. Each value is also written as NumericTotal
							// on the state row whose EditBoxId equals this box's name.
							totalValue = totalValue + Converter.CastToInt(rangeValues[i-1]);

							DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
							if (dtSource != null)
							{
								DataRow[] editbox = dtSource.Select("EditBoxId = 'ebRange" + i + "_" + key + "_" + totalCount + "_" + currentKey + "' ");
								if (editbox.Length > 0)
								{
									editbox[0]["NumericTotal"] = Converter.CastToInt(rangeValues[i-1]);
								}
							}
						}
					}
				}
			}

			//add to total
			if (currentKey == 1 && okResult.IsSuccess)
			{
				// The total box ebTotal_{key} is set only when currentKey is 1 and no box failed.
				// For other currentKey values, the NumericTotal updates above still happen but no
				// total is shown.
				if (validate)
				{
					okResult+=SetControlValueContaining("ebTotal_" + key,Converter.CastToString(totalValue));
				}
			}
			
			return okResult;
		}

		/// <summary>
		/// Draws the quantity fields of one address service's option. Fields are loaded for its
		/// ServiceOptionsKey in ascending DisplayOrder. A failed load, or a load that finds no
		/// data, draws nothing. Fields whose MoveInPrompt equals NullDefault.StringDefault are
		/// skipped.
		/// </summary>
		private Result LoadQuantityService(IAddressService p_objAddressService, DynamicGUI p_dgServices)
		{
			Result okResult = Result.Success;
			
			IQuantityFieldCollection quantityfields = NewComponent(m_QUANTITYFIELDMoniker, CurrentUser) as IQuantityFieldCollection;
			if (quantityfields != null)
			{
				quantityfields.ServiceOptions = p_objAddressService.ServiceOptions.ServiceOptionsKey;
				quantityfields.SetOrderBy(new object[]{"DisplayOrder", OrderByDirection.Ascending});
				okResult += quantityfields.Load();
				if (okResult.IsSuccess && !okResult.IsNoDataFound)
				{
					GroupArea gaServices = null;
					bool bGroupAreaInitialize = NullDefault.BoolDefault;
					foreach (IQuantityField quantity in quantityfields)
					{
						if (quantity.MoveInPrompt !=  NullDefault.StringDefault)
						{
							if (bGroupAreaInitialize == NullDefault.BoolDefault)
							{
								// The container and group area are built once, on the first
								// prompted field, so an option with no prompted fields adds no
								// container. The container is named uccQuantityField plus the
								// service option key and gets the MoveInAccountServices.ascx view
								// swapped in.
								UserControlContainer uccQuantityFieldsForBillingAccountServices = CreateUserControl("uccQuantityField" + p_objAddressService.ServiceOptions.ServiceOptionsKey,0,0,true,false,"0px");
								okResult+=p_dgServices.AddUserContrlContainer(uccQuantityFieldsForBillingAccountServices);
								okResult+= SwapView(GetDecoratedName(uccQuantityFieldsForBillingAccountServices.ClientID),PagePath + "/MoveInAccountServices.ascx");

								if (okResult.IsSuccess)
								{
									// The view's group area is looked up as gaServices. It is then
									// renamed with the service option key, giving each option's
									// area its own ID, and cleared before fields are drawn into
									// it.
									gaServices = FindControl("gaServices") as GroupArea;
									gaServices.ID = "gaServices" + p_objAddressService.ServiceOptions.ServiceOptionsKey;
									gaServices.Controls.Clear();
								}
								// The flag is set even when setup failed, so setup is not retried.
								// okResult then stays failed and no field below is drawn.
								bGroupAreaInitialize = true;
							}
							if (okResult.IsSuccess)
							{
								// Each field gets its own DynamicGUI on the shared group area, set
								// to the default parent before LoadQuantityField adds to it.
								DynamicGUI dgQuantityService = new DynamicGUI(gaServices);
								dgQuantityService.SetToDefaultParent();
								okResult+=LoadQuantityField(quantity,dgQuantityService,p_objAddressService.ServiceOptions.ServiceOptionsKey);
							}
						}
					}
				}
			}
			else
			{
				okResult +=new Result(this, ResultCodesApplet.NULLComponent,
					ResultSeverity.Error, "QuantityField Collection component is null in LoadQuantityService().");
			}
			return okResult;
		}
		
		/// <summary>
		/// Garbage counterpart of LoadQuantityService. It uses the same one-time container and
		/// group area setup, names the container uccGarbageField plus the service option key, and
		/// passes each prompted garbage field to LoadGarbageField.
		/// </summary>
		private Result LoadGarbageService(IAddressService p_objAddressService, DynamicGUI p_dgServices)
		{
			Result okResult = Result.Success;
			
			IGarbageFieldCollection garbagefields = NewComponent(m_GARBAGEFIELDMoniker, CurrentUser) as IGarbageFieldCollection;
			if (garbagefields != null)
			{
				garbagefields.ServiceOptions = p_objAddressService.ServiceOptions.ServiceOptionsKey;
				garbagefields.SetOrderBy(new object[]{"DisplayOrder", OrderByDirection.Ascending});
				okResult += garbagefields.Load();
				if (okResult.IsSuccess && !okResult.IsNoDataFound)
				{
					GroupArea gaServices = null;
					bool bGroupAreaInitialize = NullDefault.BoolDefault;
					foreach (IGarbageField garbage in garbagefields)
					{
						if (garbage.MoveInPrompt !=  NullDefault.StringDefault)
						{
							if (bGroupAreaInitialize == NullDefault.BoolDefault)
							{
								UserControlContainer uccGarbageFieldsForBillingAccountServices = CreateUserControl("uccGarbageField" + p_objAddressService.ServiceOptions.ServiceOptionsKey,0,0,true,false,"0px");
								okResult+=p_dgServices.AddUserContrlContainer(uccGarbageFieldsForBillingAccountServices);
								okResult+= SwapView(GetDecoratedName(uccGarbageFieldsForBillingAccountServices.ClientID),PagePath + "/MoveInAccountServices.ascx");

								if (okResult.IsSuccess)
								{
									gaServices = FindControl("gaServices") as GroupArea;
									gaServices.ID = "gaServices" + p_objAddressService.ServiceOptions.ServiceOptionsKey;
									gaServices.Controls.Clear();
								}
								bGroupAreaInitialize = true;
							}
							if (okResult.IsSuccess)
							{
								DynamicGUI dgGarbageService = new DynamicGUI(gaServices);
								dgGarbageService.SetToDefaultParent();
								okResult+=LoadGarbageField(garbage,dgGarbageService,p_objAddressService.ServiceOptions.ServiceOptionsKey);
							}
						}
					}
				}
			}
			else
			{
				okResult +=new Result(this, ResultCodesApplet.NULLComponent,
					ResultSeverity.Error, "QuantityField Collection component is null in LoadGarbgeService().");
			}
			return okResult;
		}

		/// <summary>
		/// Draws one quantity field: a text template that holds the prompt label and its help
		/// links, then controls chosen by PromptType (TextLink, YesNos or Numeric). Any other
		/// prompt type gets only the prompt and the help links. If the help collection fails to
		/// load, no prompt-type controls are drawn and a FAILEDLoad error is added.
		/// </summary>
		private Result LoadQuantityField(IQuantityField p_objQuantityField, DynamicGUI p_dgQuantityService, int p_iServiceOptionKey)
		{
			Result okResult = Result.Success;
			int templateControlCounter = NullDefault.IntDefault;
			// The template text starts with one placeholder built from the counter. Each help
			// record below appends the next placeholder, so the template has one slot for each
			// label added under it.
			string ttQuantityFieldTemplate = "{" + templateControlCounter + "}";
			
			p_dgQuantityService.SetToDefaultParent();
			// The template is added at the default parent and then becomes the parent of the
			// prompt label and help labels. If adding it fails, the help and link steps below
			// still run.
			okResult += p_dgQuantityService.AddTextTemplate("ttQuantityField" + p_objQuantityField.QuantityFieldKey, NullDefault.StringDefault, 760, DynamicGUI.ControlAlignment.None, true);
			if (okResult.IsSuccess)
			{
				p_dgQuantityService.SetParent("ttQuantityField" + p_objQuantityField.QuantityFieldKey);
				okResult += p_dgQuantityService.SetTextTemplateText("ttQuantityField" + p_objQuantityField.QuantityFieldKey,ttQuantityFieldTemplate);
				if (okResult.IsSuccess)
				{
					okResult += p_dgQuantityService.AddLabel("lblQuantityField" + p_objQuantityField.QuantityFieldKey, "&nbsp;&nbsp;&nbsp;" + p_objQuantityField.MoveInPrompt, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, "MoveInPrompt Question for QuantityField Service", true);
				}
			}
			
			IQuantityFieldHelpCollection quantityfieldhelps = NewComponent(m_QUANTITYFIELDHELPMoniker, CurrentUser) as IQuantityFieldHelpCollection;
			if (quantityfieldhelps != null)
			{
				quantityfieldhelps.QuantityField = p_objQuantityField.QuantityFieldKey;
				quantityfieldhelps.SetOrderBy(new object[]{"DisplayOrder", OrderByDirection.Ascending});
				okResult += quantityfieldhelps.Load();
				if (okResult.IsSuccess)
				{
					foreach (IQuantityFieldHelp help in quantityfieldhelps)
					{
						//the "quantityfieldkey" is not unique because a field can have 1 to many help records
						templateControlCounter++;
						ttQuantityFieldTemplate += " {" + templateControlCounter + "}";

						okResult += p_dgQuantityService.SetTextTemplateText("ttQuantityField" + p_objQuantityField.QuantityFieldKey, ttQuantityFieldTemplate);
 						// Each help label name joins the help key and the knowledge base key.
 						// Clicking the label raises OnClickHelpLink.
 						okResult += p_dgQuantityService.AddLabel("lblQuantityFieldHelp" + Converter.CastToString(help.QuantityFieldHelpKey) + "_" + help.KnowledgeBase.KnowledgeBaseKey, "<Font Color = Green>" +  help.HelpLinkText +  "</Font>","OnClickHelpLink",true, DynamicGUI.ControlAlignment.Left, false, 0, "QuantityField Service Help Link", true);
					}

					if (p_objQuantityField.PromptType == MoveInItemPromptType.TextLink)
					{
						// localKey is passed by ref, so LoadQuantityTextLinks can move it past the
						// keys it used. It is then incremented to give the next entry key.
						int localKey = NullDefault.IntDefault;
						p_dgQuantityService.SetToDefaultParent();
						okResult+=LoadQuantityTextLinks(p_objQuantityField, p_dgQuantityService, p_iServiceOptionKey,ref localKey);

						if (okResult.IsSuccess)
						{
							DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
							if (dtSource != null)
							{
								localKey++;
								
								// additional option increment
								DataRow[] filteredRow = dtSource.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "' AND FieldType = 'Q' AND Increment = 'Y'");
								// Rows of this field with Increment 'Y' are the extra entries
								// added by OnClickQuantityAdditional. When any exist, an
								// additional link is drawn first with flag true. Then each row
								// gets its own text links at the next localKey, followed by
								// another additional link.
								if (filteredRow.Length > 0)
								{
									p_dgQuantityService.SetToDefaultParent();
									okResult += LoadAdditionalLinks(p_objQuantityField, p_iServiceOptionKey, p_dgQuantityService, ref localKey, true);

									if (okResult.IsSuccess)
									{
										int currentRow = NullDefault.IntDefault;

										foreach (DataRow row in filteredRow)
										{
											// Once a step fails, later rows skip their text links,
											// but localKey still advances and the additional links
											// are still drawn.
											if (okResult.IsSuccess)
											{
												p_dgQuantityService.SetToDefaultParent();
												okResult+=LoadAdditionalQuantityTextLinks(p_objQuantityField, p_dgQuantityService, p_iServiceOptionKey, ref localKey);
											}
											localKey++;
											// The flag passed to LoadAdditionalLinks is false only
											// after the last row. With three rows, the calls after
											// them pass true, true and false.
											if (currentRow == filteredRow.Length - 1 )
											{
												p_dgQuantityService.SetToDefaultParent();
												okResult+= LoadAdditionalLinks(p_objQuantityField,p_iServiceOptionKey,p_dgQuantityService,ref localKey,false);
											}
											else
											{
												p_dgQuantityService.SetToDefaultParent();
												okResult+= LoadAdditionalLinks(p_objQuantityField,p_iServiceOptionKey,p_dgQuantityService,ref localKey,true);
											}
											currentRow++;
										}
									}
								}
								else
								{
									// default value
									DataTable dtSource1 = GetStateValue( m_SVQuantityTable ) as DataTable;
									if (dtSource1 != null)
									{
										// With no extra entries, the field's Key 0 row is looked
										// up. If it is missing, the field's default item is added
										// at Key 0 in dtSource, the table read above, using the
										// first item marked IsDefault.
										DataRow[] filteredRow1 = dtSource1.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "' AND Key = '" + 0 + "' AND FieldType = 'Q'");
										if (filteredRow1.Length == 0)
										{
											IQuantityItemCollection quantityItems = NewComponent(m_QUANTITYITEMSMoniker, CurrentUser) as IQuantityItemCollection;
											if (quantityItems != null)
											{
												quantityItems.QuantityField = p_objQuantityField.QuantityFieldKey;
												okResult += quantityItems.Load();
												if (okResult.IsSuccess)
												{
													//get value default quantity item key
													foreach (IQuantityItem item  in quantityItems)
													{
														if (item.IsDefault)
														{
															dtSource.Rows.Add( new object[] {
																								  p_objQuantityField.QuantityFieldKey,
																								  item.QuantityItemKey,
																								  "Q",
																								  "X", //issue-8989 (use different flag between increment and non increment)
																								  "X", //issue-8989 (use different flag between increment and non increment)
																								  0 });
															break;
														}
													}
												}
											}

										}
									}
									p_dgQuantityService.SetToDefaultParent();
									// Whether or not a default was added, one additional link is
									// drawn with flag false after the base links.
									okResult+= LoadAdditionalLinks(p_objQuantityField,p_iServiceOptionKey,p_dgQuantityService,ref localKey,false);
								}
							}
						}
					}
					else if (p_objQuantityField.PromptType == MoveInItemPromptType.YesNos)
					{
							// YesNos follows the TextLink layout but uses radio links. localKey is
							// passed by value here, so the radio loaders cannot move it; it
							// advances only through the increments in this branch and through
							// LoadAdditionalLinks.
							int localKey = NullDefault.IntDefault;
							p_dgQuantityService.SetToDefaultParent();
							okResult+=LoadQuantityRadioLinks(p_objQuantityField, p_dgQuantityService, p_iServiceOptionKey,localKey);

							if (okResult.IsSuccess)
							{
								DataTable dtSource = GetStateValue( m_SVQuantityTable ) as DataTable;
								if (dtSource != null)
								{
									localKey++;
									
									// additional option increment
									DataRow[] filteredRow = dtSource.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "' AND FieldType = 'Q' AND Increment = 'Y'");
									// This is the same extra-entry loop as the TextLink branch,
									// but each row gets LoadAdditionalQuantityRadioLinks at the
									// current localKey.
									if (filteredRow.Length > 0)
									{
										p_dgQuantityService.SetToDefaultParent();
										okResult += LoadAdditionalLinks(p_objQuantityField, p_iServiceOptionKey, p_dgQuantityService, ref localKey, true);

										if (okResult.IsSuccess)
										{
											int currentRow = NullDefault.IntDefault;

											foreach (DataRow row in filteredRow)
											{
												if (okResult.IsSuccess)
												{
													p_dgQuantityService.SetToDefaultParent();
													okResult+=LoadAdditionalQuantityRadioLinks(p_objQuantityField, p_dgQuantityService, p_iServiceOptionKey, localKey);
												}
												localKey++;
												if (currentRow == filteredRow.Length - 1)
												{
													p_dgQuantityService.SetToDefaultParent();
													okResult+= LoadAdditionalLinks(p_objQuantityField,p_iServiceOptionKey,p_dgQuantityService,ref localKey,false);
												}
												else
												{
													p_dgQuantityService.SetToDefaultParent();
													okResult+= LoadAdditionalLinks(p_objQuantityField,p_iServiceOptionKey,p_dgQuantityService,ref localKey,true);
												}
												currentRow++;
											}
										}
									}
									else
									{
										// default value
										DataTable dtSource1 = GetStateValue( m_SVQuantityTable ) as DataTable;
										if (dtSource1 != null)
										{
											// This is the same Key 0 default-item check as the
											// TextLink branch, followed by one additional link
											// with flag false.
											DataRow[] filteredRow1 = dtSource1.Select("FieldKey = '" + p_objQuantityField.QuantityFieldKey + "' AND Key = '" + 0 + "' AND FieldType = 'Q'");
											if (filteredRow1.Length == 0)
											{
												IQuantityItemCollection quantityItems = NewComponent(m_QUANTITYITEMSMoniker, CurrentUser) as IQuantityItemCollection;
												if (quantityItems != null)
												{
													quantityItems.QuantityField = p_objQuantityField.QuantityFieldKey;
													okResult += quantityItems.Load();
													if (okResult.IsSuccess)
													{
														//get value default quantity item key
														foreach (IQuantityItem item  in quantityItems)
														{
															if (item.IsDefault)
															{
																dtSource.Rows.Add( new object[] {
																									  p_objQuantityField.QuantityFieldKey,
																									  item.QuantityItemKey,
																									  "Q",
																									  "X", //issue-8989 (use different flag between increment and non increment)
																									  "X", //issue-8989 (use different flag between increment and non increment)
																									  0 });
																break;
															}
														}
													}
												}

											}
										}
										p_dgQuantityService.SetToDefaultParent();
										okResult+= LoadAdditionalLinks(p_objQuantityField,p_iServiceOptionKey,p_dgQuantityService,ref localKey,false);
									}
								}
							}
					}
					else if (p_objQuantityField.PromptType == MoveInItemPromptType.Numeric)
					{	
						p_dgQuantityService.SetToDefaultParent();
						// Numeric prompts draw all their links in a single call and do not read
						// the state table in this method.
						okResult += LoadQuantityNumericLinks(p_objQuantityField, p_dgQuantityService,p_iServiceOptionKey);
					}
				}
				else
				{
					// Reached when the help collection fails to load. The prompt label may already
					// be drawn, but no links follow it.
					okResult +=new Result(this, ResultCodesApplet.FAILEDLoad,
						ResultSeverity.Error, "Unable to load QuantityFieldHelp Collection in LoadQuantityField().");
				}
			}
			else
			{
				okResult +=new Result(this, ResultCodesApplet.NULLComponent,
					ResultSeverity.Error, "QuantityFieldHelp Collection component is null in LoadQuantityField().");
			}
			return okResult;

		}

		#endregion
	}
}
