-- The setup rows that the jobs need.
INSERT INTO Resources.EMPLOYEE (EMPLOYEEKEY, NAME) VALUES (2, 'Move-In Clerk') ON CONFLICT DO NOTHING;

INSERT INTO Billing.ADMINISTRATIVEHOLDREASON (ADMINISTRATIVEHOLDREASONKEY, CODE, DESCRIPTION)
    VALUES (2, 'CREDIT', 'Credit check pending'), (3, 'DOCS', 'Documents missing') ON CONFLICT DO NOTHING;

-- Knowledge base entries behind the help links and the confirmation messages (type 6: memo text, 7: rich text).
INSERT INTO CRM.KNOWLEDGEBASE (KNOWLEDGEBASEKEY, TYPE, ATTACHEDDATA, TEXT) VALUES
    (2, 6, '', 'Cancelling a move-in cancels the services chosen below and their pending requests.'),
    (3, 6, '', 'Each service shows its move-in request: cancel a request that is still pending, or let the service be stopped.'),
    (4, 7, '', 'Check the contact information before saving the changes.'),
    (5, 7, '', 'Changing a move-in reschedules the service requests of the services chosen below.'),
    (6, 7, '', 'The changed requests are sent to the field crews when you continue.')
ON CONFLICT DO NOTHING;

-- The modify screen shows the contact section first and the services second; a new request is
-- offered when the new move-in date lies more than 7 days ahead. The move-in screen shows the
-- address, then the move-in date, the customer, the provided and the optional services; its
-- prompts come from the applet's texts; the customer is searched by any of six parameters;
-- comments and the seasonal address show when they hold something (3), collapsed for a new
-- contact (2).
INSERT INTO Billing.MOVEINSETUP (MOVEINSETUPKEY, DESCRIPTION, CANCELCONFIRMATIONMSG, MODIFYCONFIRMATIONMESSAGE,
        MODIFYMAXINTERVALFORNEWREQUESTS, ORDERFORCONFIRMCONTACTINFOSECTION, ORDERFORSERVICESSECTION, SHOWCONFIRMCONTACTINFORMATIONSECTION,
        SHOWEXISTINGCUSTOMERPROMPT, CONFIRMATIONMESSAGE, SHOWADDRESSSECTION, ORDERFORMOVEINDATESECTION, ORDERFORCONTACTSECTION,
        ORDERFORPROVIDEDSERVICESSECTION, ORDERFOROPTIONALSERVICESSECTION, SHOWLOCATEBYSERVICEADDRESSLINK,
        USEIDASSEARCHPARAMETER, USEPHONEASSEARCHPARAMETER, USEEMAILASSEARCHPARAMETER, USELICENSEASSEARCHPARAMETER,
        USEFIRSTNAMEASSEARCHPARAMETER, USELASTNAMEASSEARCHPARAMETER, ORDERFORIDSEARCHPARAMETER, ORDERFORPHONESEARCHPARAMETER,
        ORDERFOREMAILSEARCHPARAMETER, ORDERFORLICENSESEARCHPARAMETER, ORDERFORFIRSTNAMESEARCHPARAMETER, ORDERFORLASTNAMESEARCHPARAMETER,
        IDTITLEFORSEARCHPARAMETER, PHONETITLEFORSEARCHPARAMETER, EMAILTITLEFORSEARCHPARAMETER, LICENSETITLEFORSEARCHPARAMETER,
        FIRSTNAMETITLEFORSEARCHPARAMETER, LASTNAMETITLEFORSEARCHPARAMETER, SHOWEXISTINGCUSTOMERFIELDS, SHOWCUSTOMERALERTS,
        SHOWCOMMENTSFOREXISTINGCUSTOMER, SHOWCOMMENTSFORNEWCUSTOMER, SHOWCOMMENTSFOREXISTINGCONTACT, SHOWCOMMENTSFORNEWCONTACT,
        SHOWSEASONALADDRESSFOREXISTINGCONTACT, SHOWSEASONALADDRESSFORNEWCONTACT)
    VALUES (2, 'Move-in setup', 2, 6, 7, 1, 2, true,
        true, 'Your account is set up. Welcome!', true, 1, 2, 3, 4, true,
        true, true, true, true, true, true, 1, 2, 3, 4, 5, 6,
        'Last 4 of ID', 'Phone', 'E-mail', 'Driver''s licence', 'First name', 'Last name', true, true,
        3, 2, 3, 2, 3, 2) ON CONFLICT DO NOTHING;

-- The passes of the customer search: by full name, then by each parameter on its own.
INSERT INTO Billing.MOVEINCUSTSEARCH (MOVEINCUSTSEARCHKEY, PERFORMORDER, INCLUDEFIRSTNAME, INCLUDELASTNAME, INCLUDEID, INCLUDEPHONE, INCLUDEEMAIL, INCLUDELICENSE) VALUES
    (2, 1, true, true, false, false, false, false),
    (3, 2, false, false, true, false, false, false),
    (4, 3, false, false, false, true, false, false),
    (5, 4, false, false, false, false, true, false),
    (6, 5, false, false, false, false, false, true)
ON CONFLICT DO NOTHING;

-- Account classes, business types and the initial deposit a business pays, per kWh of usage.
INSERT INTO Billing.ACCOUNTCLASS (ACCOUNTCLASSKEY, CODE, ISBUSINESS, ALLOWSURETYBOND) VALUES (2, 'RES', false, false), (3, 'BUS', true, true) ON CONFLICT DO NOTHING;
INSERT INTO Billing.BUSINESSTYPE (BUSINESSTYPEKEY, CODE, DESCRIPTION, ALLOWINITIALDEPOSITCHARGEOVERRIDE) VALUES
    (2, 'RETAIL', 'Retail shop', true), (3, 'OFFICE', 'Office', false) ON CONFLICT DO NOTHING;
INSERT INTO Billing.UNITOFMEASURE (UNITOFMEASUREKEY, NAME, BASEFACTOR) VALUES (2, 'kWh', 1), (3, 'MWh', 1000) ON CONFLICT DO NOTHING;
INSERT INTO Billing.LINEITEMSETUP (LINEITEMSETUPKEY, CODE, BUSINESSTYPE, ISINITIALDEPOSITCHARGE, DEFAULTQUANTITY, RATE, DEFAULTVALUE, UNITOFMEASURE,
        TAXPERCENTAGE, ROUNDINGDECIMALS) VALUES
    (2, 'DEPOSIT', 2, true, 1, 0.25, 800, 'kWh', 10, 2),
    (3, 'DEPOSIT', 3, true, 1, 0.20, 500, 'kWh', 0, 0)
ON CONFLICT DO NOTHING;

-- Direct debits run on one of these days of the month (the setup is the row with key 1); a
-- donation of 5.00 is offered at move-in.
INSERT INTO Billing.DIRECTDEBITSETUP (DIRECTDEBITSETUPKEY, DIRECTDEBITCYCLE1DAY, DIRECTDEBITCYCLE2DAY, DIRECTDEBITCYCLE3DAY, DIRECTDEBITCYCLE4DAY)
    VALUES (1, 5, 15, 25, 0) ON CONFLICT DO NOTHING;
INSERT INTO Billing.DONATIONSETUP (DONATIONSETUPKEY, DONATIONAMOUNT) VALUES (2, 5.00) ON CONFLICT DO NOTHING;
INSERT INTO Billing.FEATURESWITCHES (FEATURESWITCHESKEY, SWITCHTYPE, ISACTIVATED) VALUES (2, 1, true) ON CONFLICT DO NOTHING;
INSERT INTO Billing.MOVEOUTSETUP (MOVEOUTSETUPKEY, DESCRIPTION) VALUES (2, 'Move-out setup') ON CONFLICT DO NOTHING;

-- Help lines: 1 the administration services section, 2 services, 3 contact information, 4
-- provided services, 5 optional services, 6 customer identification, 7 the occupant prompt, 8 the
-- customer search, 9 the seasonal address.
INSERT INTO CRM.KNOWLEDGEBASE (KNOWLEDGEBASEKEY, TYPE, ATTACHEDDATA, TEXT) VALUES
    (7, 6, '', 'Provided services start on the move-in date without the customer having to ask for them.'),
    (8, 6, '', 'Optional services start only when the customer signs up for them.'),
    (9, 6, '', 'Check the customer''s name and identification against a document.'),
    (10, 6, '', 'An owner owns the property; a tenant rents it from the owner.'),
    (11, 6, '', 'Search with any of the parameters: the last 4 digits of the ID, a phone number, an e-mail address, a driver''s licence or the names.'),
    (12, 6, '', 'A seasonal address receives the bills between its dates, for example while the customer is away for the winter.')
ON CONFLICT DO NOTHING;
INSERT INTO Billing.MOVEINHELP (MOVEINHELPKEY, LINE, HELPLINKTEXT, KNOWLEDGEBASE) VALUES
    (2, 1, 'About cancelling services', 3),
    (3, 2, 'About changing services', 5),
    (4, 3, 'About contact information', 4),
    (5, 4, 'About provided services', 7),
    (6, 5, 'About optional services', 8),
    (7, 6, 'About identification', 9),
    (8, 7, 'Owner or tenant?', 10),
    (9, 8, 'How to search', 11),
    (10, 9, 'About seasonal addresses', 12)
ON CONFLICT DO NOTHING;

-- The services offered: electricity and water are started by a service request, waste collection by a work order.
INSERT INTO CRM.REQUESTTYPE (REQUESTTYPEKEY, DESCRIPTION) VALUES (2, 'Connect service'), (3, 'Disconnect service') ON CONFLICT DO NOTHING;
INSERT INTO WorkManagement.ACTIVITYDEFINITION (ACTIVITYDEFINITIONKEY, DESCRIPTION) VALUES (2, 'Deliver container') ON CONFLICT DO NOTHING;
INSERT INTO Billing.SERVICEDEFINITION (SERVICEDEFINITIONKEY, SERVICE) VALUES (2, 'Electricity'), (3, 'Water'), (4, 'Waste Collection') ON CONFLICT DO NOTHING;
-- Electricity and water start by default for owners and tenants; waste collection is optional.
INSERT INTO Billing.SERVICEOPTIONS (SERVICEOPTIONSKEY, SERVICEDEFINITION, MOVEINREQUESTTYPE, MOVEINWOACTIVITY, MOVEINREQUESTTEXT,
        MOVEOUTREQUESTTEXT, ISMOVEINREQUESTDIFFERENTFROMMOVEOUT, TITLEBARCOLOR, AVAILABILITY, ISFOROWNERS, ISFORTENANTS, MOVEINNOTES, MOVEINKNOWLEDGEBASE) VALUES
    (2, 2, 2, NULL, 'Connect request', 'Disconnect request', true, 2, 1, true, true, 'Power is connected on the move-in date.', 7),
    (3, 3, 2, NULL, 'Connect request', 'Connect request', false, 3, 1, true, true, '', NULL),
    (4, 4, NULL, 2, 'Container delivery', 'Container pick-up', true, 5, 2, true, true, 'Containers are delivered within two days.', NULL)
ON CONFLICT DO NOTHING;

-- Internet is optional, at a speed the customer chooses; electricity asks the size of the home
-- (radio buttons), water the people living there (numbers), waste collection the containers
-- (links: add, remove, add another).
INSERT INTO Billing.SERVICEDEFINITION (SERVICEDEFINITIONKEY, SERVICE) VALUES (5, 'Internet') ON CONFLICT DO NOTHING;
INSERT INTO Billing.SERVICEFIELD (SERVICEFIELDKEY, DESCRIPTION, MOVEINPROMPT) VALUES (2, 'Speed', 'Which speed does the customer want?') ON CONFLICT DO NOTHING;
INSERT INTO Billing.SERVICEFIELDRBOPTION (SERVICEFIELDRBOPTIONKEY, SERVICEFIELD, DISPLAYORDER, OPTIONTEXT, VALUE, ISDEFAULT) VALUES
    (2, 2, 1, 'Basic', 25, true), (3, 2, 2, 'Fast', 45, false) ON CONFLICT DO NOTHING;
INSERT INTO Billing.SERVICEOPTIONS (SERVICEOPTIONSKEY, SERVICEDEFINITION, MOVEINREQUESTTYPE, MOVEINREQUESTTEXT, MOVEOUTREQUESTTEXT,
        TITLEBARCOLOR, AVAILABILITY, ISFOROWNERS, ISFORTENANTS, MOVEINNOTES, SERVICEFIELD1) VALUES
    (5, 5, 2, 'Connect request', 'Disconnect request', 6, 2, true, true, 'The router is sent by post.', 2)
ON CONFLICT DO NOTHING;
INSERT INTO Billing.QUANTITYFIELD (QUANTITYFIELDKEY, SERVICEOPTIONS, DISPLAYORDER, MOVEINPROMPT, PROMPTTYPE, MINIMUMQUANTITY, MAXIMUMQUANTITY,
        ISSHOWMINMAXRANGE, TOTALFIELDTEXT, INCREMENTLINKTEXT, DECREMENTLINKTEXT, POSTINCREMENTLINKTEXT) VALUES
    (2, 3, 1, 'How many people live at the address?', 3, 1, 8, true, 'People in all', '', '', ''),
    (3, 2, 1, 'What kind of home is it?', 2, 1, 1, false, '', '', '', '')
ON CONFLICT DO NOTHING;
INSERT INTO Billing.QUANTITYITEM (QUANTITYITEMKEY, QUANTITYFIELD, DISPLAYORDER, TITLE, RADIOBUTTONTEXT, NUMERICFIELDTEXT, INCREMENTLINKTEXT,
        POSTINCREMENTLINKTEXT, ISDEFAULT, MINUMUMQUANTITY, MAXIMUMQUANTITY) VALUES
    (2, 2, 1, 'Adults', '', 'Adults', '', '', false, 1, 6),
    (3, 2, 2, 'Children', '', 'Children', '', '', false, 0, 6),
    (4, 3, 1, 'Apartment', 'Apartment', '', '', '', true, 0, 1),
    (5, 3, 2, 'House', 'House', '', '', '', false, 0, 1)
ON CONFLICT DO NOTHING;
INSERT INTO Billing.GARBAGEFIELD (GARBAGEFIELDKEY, SERVICEOPTIONS, DISPLAYORDER, MOVEINPROMPT, PROMPTTYPE, MINIMUMQUANTITY, MAXIMUMQUANTITY,
        ISSHOWMINMAXRANGE, TOTALFIELDTEXT, INCREMENTLINKTEXT, DECREMENTLINKTEXT, POSTINCREMENTLINKTEXT, PICKUPTEXT) VALUES
    (2, 4, 1, 'Which containers does the customer need?', 1, 1, 3, true, 'Containers in all', 'Add a container', 'Remove', 'Add another container',
        'Containers are emptied on the route''s pick-up day.')
ON CONFLICT DO NOTHING;
INSERT INTO Billing.GARBAGEITEM (GARBAGEITEMKEY, GARBAGEFIELD, DISPLAYORDER, DESCRIPTION, RADIOBUTTONTEXT, NUMERICFIELDTEXT, INCREMENTLINKTEXT,
        POSTINCREMENTLINKTEXT, ISDEFAULT, MINIMUMQUANTITY, MAXIMUMQUANTITY) VALUES
    (2, 2, 1, 'Refuse bin', 'Refuse bin', 'Refuse bins', 'Refuse bin', 'refuse bin', true, 0, 2),
    (3, 2, 2, 'Recycling bin', 'Recycling bin', 'Recycling bins', 'Recycling bin', 'recycling bin', false, 0, 2)
ON CONFLICT DO NOTHING;

-- A sample address that offers the services, owned by nobody yet.
INSERT INTO Property.ADDRESS (ADDRESSKEY, STREETNUMBER, STREETNAME, CITY, STATE, POSTALCODE) VALUES (2, '1', 'Sample Street', 'Springfield', 'ST', '12345')
    ON CONFLICT DO NOTHING;
INSERT INTO Billing.ADDRESSACCOUNTFIELDS (ADDRESSACCOUNTFIELDSKEY, ADDRESS, ACCOUNTCLASS, MAXIMUMOWNERS, MAXIMUMTENANTS) VALUES (2, 2, 2, 1, 1)
    ON CONFLICT DO NOTHING;
INSERT INTO Billing.ADDRESSSERVICE (ADDRESSSERVICEKEY, ADDRESS, SERVICEOPTIONS, ISFOROWNERS, ISFORTENANTS, MOVEININSTRUCTIONS) VALUES
    (2, 2, 2, true, true, 'The meter is in the garage.'),
    (3, 2, 3, true, true, ''),
    (4, 2, 4, true, true, ''),
    (5, 2, 5, true, true, '')
ON CONFLICT DO NOTHING;

-- A sample business address, whose earlier retail shop had electricity and waste collection: a
-- retail shop moving in gets those services (its business type's), and an initial deposit.
INSERT INTO Property.ADDRESS (ADDRESSKEY, STREETNUMBER, STREETNAME, CITY, STATE, POSTALCODE) VALUES (3, '2', 'Market Square', 'Springfield', 'ST', '12345')
    ON CONFLICT DO NOTHING;
INSERT INTO Billing.ADDRESSACCOUNTFIELDS (ADDRESSACCOUNTFIELDSKEY, ADDRESS, ACCOUNTCLASS, MAXIMUMOWNERS, MAXIMUMTENANTS) VALUES (3, 3, 3, 1, 1)
    ON CONFLICT DO NOTHING;
INSERT INTO Billing.ACCOUNT (ACCOUNTKEY, ACCOUNTNUMBER, ACCOUNTSTATUS, OCCUPANT, ADDRESS, BUSINESSTYPE, CLASS, CUSTOMER, AVERAGEUSAGE) VALUES
    (2, 'SHOP-1', 'P', 'OWNER', 3, 2, 3, 'Corner Shop', 1200)
ON CONFLICT DO NOTHING;
INSERT INTO Billing.ACCOUNTSERVICE (ACCOUNTSERVICEKEY, ACCOUNT, SERVICEOPTIONS, STATUS) VALUES (2, 2, 2, 'A'), (3, 2, 4, 'A') ON CONFLICT DO NOTHING;

-- Rows above were given their keys: new rows get keys after the highest.
DO $$
DECLARE r record;
BEGIN
    FOR r IN SELECT table_schema, table_name, column_name FROM information_schema.columns
             WHERE is_identity = 'YES' AND table_schema IN ('resources', 'property', 'crm', 'workmanagement', 'assetmanagement', 'billing')
    LOOP
        EXECUTE format('SELECT setval(pg_get_serial_sequence(%L, %L), (SELECT GREATEST(COALESCE(MAX(%I), 1), 1) FROM %I.%I))',
            r.table_schema || '.' || r.table_name, r.column_name, r.column_name, r.table_schema, r.table_name);
    END LOOP;
END $$;
