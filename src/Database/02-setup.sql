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
-- offered when the new move-in date lies more than 7 days ahead.
INSERT INTO Billing.MOVEINSETUP (MOVEINSETUPKEY, DESCRIPTION, CANCELCONFIRMATIONMSG, MODIFYCONFIRMATIONMESSAGE,
        MODIFYMAXINTERVALFORNEWREQUESTS, ORDERFORCONFIRMCONTACTINFOSECTION, ORDERFORSERVICESSECTION, SHOWCONFIRMCONTACTINFORMATIONSECTION)
    VALUES (2, 'Move-in setup', 2, 6, 7, 1, 2, true) ON CONFLICT DO NOTHING;
INSERT INTO Billing.MOVEOUTSETUP (MOVEOUTSETUPKEY, DESCRIPTION) VALUES (2, 'Move-out setup') ON CONFLICT DO NOTHING;

-- Help lines: 1 the administration services section, 2 services, 3 contact.
INSERT INTO Billing.MOVEINHELP (MOVEINHELPKEY, LINE, HELPLINKTEXT, KNOWLEDGEBASE) VALUES
    (2, 1, 'About cancelling services', 3),
    (3, 2, 'About changing services', 5),
    (4, 3, 'About contact information', 4)
ON CONFLICT DO NOTHING;

-- The services offered: electricity and water are started by a service request, waste collection by a work order.
INSERT INTO CRM.REQUESTTYPE (REQUESTTYPEKEY, DESCRIPTION) VALUES (2, 'Connect service'), (3, 'Disconnect service') ON CONFLICT DO NOTHING;
INSERT INTO WorkManagement.ACTIVITYDEFINITION (ACTIVITYDEFINITIONKEY, DESCRIPTION) VALUES (2, 'Deliver container') ON CONFLICT DO NOTHING;
INSERT INTO Billing.SERVICEDEFINITION (SERVICEDEFINITIONKEY, SERVICE) VALUES (2, 'Electricity'), (3, 'Water'), (4, 'Waste Collection') ON CONFLICT DO NOTHING;
INSERT INTO Billing.SERVICEOPTIONS (SERVICEOPTIONSKEY, SERVICEDEFINITION, MOVEINREQUESTTYPE, MOVEINWOACTIVITY, MOVEINREQUESTTEXT,
        MOVEOUTREQUESTTEXT, ISMOVEINREQUESTDIFFERENTFROMMOVEOUT, TITLEBARCOLOR) VALUES
    (2, 2, 2, NULL, 'Connect request', 'Disconnect request', true, 2),
    (3, 3, 2, NULL, 'Connect request', 'Connect request', false, 3),
    (4, 4, NULL, 2, 'Container delivery', 'Container pick-up', true, 5)
ON CONFLICT DO NOTHING;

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
