// The tests' own access to the test database: they make their accounts and read the results.
using System;
using System.Collections.Generic;
using Npgsql;

namespace Welririx.Billing.Tests
{
    public static class Db
    {
        /// <summary>
        /// Opens a new connection on the test database for each call and binds values in order as
        /// p0, p1 and so on, with null sent as DBNull. Returns the first column of the first row,
        /// so a statement without RETURNING gives null.
        /// </summary>
        public static object Scalar(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(WebServer.TestDatabase))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    return command.ExecuteScalar();
                }
            }
        }

        public static int Int(string sql, params object[] values)
        {
            // Convert.ToInt32 turns a null result into 0, for example when an INSERT ... SELECT
            // matches no row, and throws on a DBNull value.
            return Convert.ToInt32(Scalar(sql, values));
        }

        /// <summary>A text no other test uses, for account numbers and names.</summary>
        public static string Unique(string prefix)
        {
            // The prefix, a dash and the first 8 hex digits of a new GUID, so CM gives a text like
            // CM-3f9a0c21, always 9 characters longer than the prefix.
            return prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static int Address(string street)
        {
            // Street number 12, Springfield, ST and 12345 are fixed, which is where the tests'
            // expected text 12 <street>, Springfield, ST 12345 comes from.
            return Int("INSERT INTO Property.ADDRESS (STREETNUMBER, STREETNAME, CITY, STATE, POSTALCODE) VALUES ('12', @p0, 'Springfield', 'ST', '12345') RETURNING ADDRESSKEY", street);
        }

        /// <summary>An address where move-ins can happen: its account fields (class, owners and tenants allowed) and the setup's services.</summary>
        public static int MoveInAddress(string street, int accountClass = 2, int maximumOwners = 1, int maximumTenants = 1)
        {
            int address = Address(street);
            Scalar("INSERT INTO Billing.ADDRESSACCOUNTFIELDS (ADDRESS, ACCOUNTCLASS, MAXIMUMOWNERS, MAXIMUMTENANTS) VALUES (@p0, @p1, @p2, @p3)",
                address, accountClass, maximumOwners, maximumTenants);
            // Links every service option whose key lies in the inclusive range 2 to 5, for both
            // owners and tenants; this gives at most four rows, and keys missing from
            // SERVICEOPTIONS add nothing.
            Scalar("INSERT INTO Billing.ADDRESSSERVICE (ADDRESS, SERVICEOPTIONS, ISFOROWNERS, ISFORTENANTS) " +
                "SELECT @p0, SERVICEOPTIONSKEY, true, true FROM Billing.SERVICEOPTIONS WHERE SERVICEOPTIONSKEY BETWEEN 2 AND 5", address);
            return address;
        }

        /// <summary>An account of the occupant in the status at the address, with its responsible party.</summary>
        public static int Occupant(int address, string occupant, string status, string firstName, string lastName)
        {
            int identity = Int("INSERT INTO Resources.IDENTITY (FIRSTNAME, LASTNAME) VALUES (@p0, @p1) RETURNING IDENTITYKEY", firstName, lastName);
            // The account number is the occupant's first letter plus a unique suffix, so TENANT
            // gives T-…, and an empty occupant makes Substring throw. Move-in and responsible
            // party both date from one year ago.
            int account = Int("INSERT INTO Billing.ACCOUNT (ACCOUNTNUMBER, ACCOUNTSTATUS, OCCUPANT, ADDRESS, MOVEINDATE) VALUES (@p0, @p1, @p2, @p3, @p4) RETURNING ACCOUNTKEY",
                Unique(occupant.Substring(0, 1)), status, occupant, address, DateTime.Today.AddYears(-1));
            Scalar("INSERT INTO Billing.RESPONSIBLEPARTYLOG (ACCOUNT, IDENTITY, EFFECTIVEDATE) VALUES (@p0, @p1, @p2)", account, identity, DateTime.Today.AddYears(-1));
            return account;
        }

        /// <summary>A customer: an identity with its contact, on an account at an address of its own; gives the identity.</summary>
        public static int Customer(string firstName, string lastName, string phone, string email, string street)
        {
            int identity = Int("INSERT INTO Resources.IDENTITY (FIRSTNAME, LASTNAME, IDLAST4) VALUES (@p0, @p1, '1234') RETURNING IDENTITYKEY", firstName, lastName);
            // The contact's first address line is 12 plus the street, matching the number that
            // Address stores for the account's new address below.
            int contact = Int("INSERT INTO Resources.CONTACT (IDENTITY, ADDRESSLINE1, CITY, STATE, POSTALCODE, DAYPHONE, EMAILADDRESS) " +
                "VALUES (@p0, @p1, 'Springfield', 'ST', '12345', @p2, @p3) RETURNING CONTACTKEY", identity, "12 " + street, phone, email);
            int account = Int("INSERT INTO Billing.ACCOUNT (ACCOUNTNUMBER, ACCOUNTSTATUS, OCCUPANT, ADDRESS) VALUES (@p0, 'A', 'TENANT', @p1) RETURNING ACCOUNTKEY",
                Unique("C"), Address(street));
            Scalar("INSERT INTO Billing.ACCOUNTCONTACT (ACCOUNT, IDENTITY, CONTACT) VALUES (@p0, @p1, @p2)", account, identity, contact);
            // The account key serves only the ACCOUNTCONTACT link; callers get the identity key.
            return identity;
        }

        /// <summary>A service offered with its own move-in request type.</summary>
        public static int ServiceOptions(string service, bool moveOutDiffers)
        {
            int definition = Int("INSERT INTO Billing.SERVICEDEFINITION (SERVICE) VALUES (@p0) RETURNING SERVICEDEFINITIONKEY", service);
            // The request type reads Connect plus the service, the text the positions list is
            // counted by. The move-in text is the service plus connect request, as the cancel and
            // modify screens show it.
            int requestType = Int("INSERT INTO CRM.REQUESTTYPE (DESCRIPTION) VALUES (@p0) RETURNING REQUESTTYPEKEY", "Connect " + service);
            return Int("INSERT INTO Billing.SERVICEOPTIONS (SERVICEDEFINITION, MOVEINREQUESTTYPE, MOVEINREQUESTTEXT, MOVEOUTREQUESTTEXT, " +
                "ISMOVEINREQUESTDIFFERENTFROMMOVEOUT) VALUES (@p0, @p1, @p2, 'Disconnect request', @p3) RETURNING SERVICEOPTIONSKEY",
                definition, requestType, service + " connect request", moveOutDiffers);
        }

        /// <summary>A service of the account with its move-in service request, scheduled on the date.</summary>
        public static int Service(int account, int address, int options, DateTime scheduled)
        {
            // The request copies its type from the options' MOVEINREQUESTTYPE, with @p2 as the
            // options key and @p3 as the date. Its key is dropped, and an unknown options key
            // inserts nothing while Int gives 0 without error.
            Int("INSERT INTO CRM.SERVICEREQUEST (ACCOUNT, ADDRESS, REQUESTTYPE, SCHEDULEDSTARTDATETIME) " +
                "SELECT @p0, @p1, MOVEINREQUESTTYPE, @p3 FROM Billing.SERVICEOPTIONS WHERE SERVICEOPTIONSKEY = @p2 RETURNING SERVICEREQUESTKEY",
                account, address, options, scheduled);
            // The returned account service key is the suffix the pages use in control names such
            // as lblServiceRequestB4_.
            return Int("INSERT INTO Billing.ACCOUNTSERVICE (ACCOUNT, SERVICEOPTIONS, STATUS, STARTDATE) VALUES (@p0, @p1, 'A', @p2) RETURNING ACCOUNTSERVICEKEY",
                account, options, scheduled);
        }

        /// <summary>Inserts an account and gives its key.</summary>
        public static int Account(string number, string status, int moveInStatus, int? exception, DateTime moveInDate, int? key = null, int? address = null)
        {
            // p7 is always bound, as 0 without a key, but enters the SQL only when key has a
            // value. The hold time is the move-in date plus one day, so a move-in tomorrow holds
            // the day after. A null address is stored as DBNull.
            return Int("INSERT INTO Billing.ACCOUNT (" + (key.HasValue ? "ACCOUNTKEY, " : "") + "ACCOUNTNUMBER, ACCOUNTSTATUS, OCCUPANT, MOVEINDATE, MOVEINSTATUS, MOVEINEXCEPTION, " +
                "MOVEINADMINISTRATIVEHOLDDATETIME, MOVEINADMINISTRATIVEHOLDBY, MOVEINADMINISTRATIVEHOLDREASON, ADDRESS) VALUES (" + (key.HasValue ? "@p7, " : "") +
                "@p0, @p1, 'TENANT', @p2, @p3, @p4, @p5, 2, @p6, @p8) RETURNING ACCOUNTKEY",
                number, status, moveInDate, moveInStatus, exception, moveInDate.AddDays(1), 2, key ?? 0, address);
        }
    }
}
