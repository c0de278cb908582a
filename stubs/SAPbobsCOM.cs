// Stand-in of the ERP's data API (SAPbobsCOM), not the real API: the company, its recordsets, admin
// info and series service, all on the company database in SQLite.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SAPbobsCOM
{
    public enum BoObjectTypes { BoRecordset }
    public enum BoYesNoEnum { tNO, tYES }
    public enum ServiceTypes { SeriesService }
    public enum SeriesServiceDataInterfaces { ssdiSeriesParams, ssdiDocumentTypeParams, ssdiSeriesCollection, ssdiDocumentSeriesParams, ssdiDocumentSeriesUserParams }

    public class Company
    {
        private readonly SqliteConnection connection;

        internal Company(string connectionString)
        {
            connection = new SqliteConnection(connectionString);
            connection.Open();
            // the stand-in client is signed in as the company's first user
            UserSignature = Convert.ToInt32(Scalar("SELECT MIN(\"USERID\") FROM \"OUSR\""));
        }

        public int UserSignature { get; }

        public CompanyService GetCompanyService() => new CompanyService(this);

        /// <summary>
        /// Ignores the requested type and always returns a recordset; the data API creates the
        /// business object of the type asked for.
        /// </summary>
        public object GetBusinessObject(BoObjectTypes Object) => new Recordset(this);

        internal SqliteCommand Command(string sql, params object[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("$" + i, values[i]);
            return command;
        }

        internal object Scalar(string sql, params object[] values)
        {
            using SqliteCommand command = Command(sql, values);
            return command.ExecuteScalar();
        }

        internal void Execute(string sql, params object[] values)
        {
            using SqliteCommand command = Command(sql, values);
            command.ExecuteNonQuery();
        }
    }

    public class Recordset
    {
        private readonly Company company;
        private readonly List<object[]> rows = new List<object[]>();
        internal string[] names = Array.Empty<string>();

        internal Recordset(Company company) => this.company = company;

        public void DoQuery(string QueryStr)
        {
            using SqliteCommand command = company.Command(QueryStr);
            using SqliteDataReader reader = command.ExecuteReader();
            rows.Clear();
            names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
        }

        /// <summary>
        /// True only when the query returned no rows, and values are always read from the first
        /// row. There is no MoveNext, whereas the data API's EoF turns true after moving past the
        /// last record.
        /// </summary>
        public bool EoF => rows.Count == 0;

        public Fields Fields => new Fields(this);

        internal object Value(int index) => rows[0][index];
    }

    public class Fields
    {
        private readonly Recordset recordset;

        internal Fields(Recordset recordset) => this.recordset = recordset;

        public int Count => recordset.names.Length;

        /// <summary>
        /// Accepts only a numeric index; the data API also takes a field name, which fails the int
        /// cast here.
        /// </summary>
        public Field Item(object Index) => new Field(recordset.names[(int)Index], recordset.Value((int)Index));
    }

    public class Field
    {
        internal Field(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }

    public class CompanyService
    {
        private readonly Company company;

        internal CompanyService(Company company) => this.company = company;

        public AdminInfo GetAdminInfo()
        {
            using SqliteCommand command = company.Command("SELECT \"CompnyAddr\", \"Country\", \"SgmntSep\", \"CurOnRight\" FROM \"OADM\"");
            using SqliteDataReader reader = command.ExecuteReader();
            reader.Read();
            return new AdminInfo
            {
                Address = reader.GetString(0),
                Country = reader.GetString(1),
                AccountSegmentsSeparator = reader.GetString(2),
                DisplayCurrencyontheRight = reader.GetString(3) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO
            };
        }

        /// <summary>
        /// Ignores the service code and always returns the series service, whereas the data API
        /// returns the service asked for.
        /// </summary>
        public object GetBusinessService(ServiceTypes serviceCode) => new SeriesService(company);
    }

    public class AdminInfo
    {
        public string Address { get; internal set; }
        public string Country { get; internal set; }
        public string AccountSegmentsSeparator { get; internal set; }
        public BoYesNoEnum DisplayCurrencyontheRight { get; internal set; }
    }

    /// <summary>The numbering series (NNM1) and their defaults: for all users (ONNM), per user (NNM2).</summary>
    public class SeriesService
    {
        private readonly Company company;

        internal SeriesService(Company company) => this.company = company;

        public object GetDataInterface(SeriesServiceDataInterfaces Interface) => Interface switch
        {
            SeriesServiceDataInterfaces.ssdiSeriesParams => new SeriesParams(),
            SeriesServiceDataInterfaces.ssdiDocumentTypeParams => new DocumentTypeParams(),
            SeriesServiceDataInterfaces.ssdiSeriesCollection => new SeriesCollection(),
            SeriesServiceDataInterfaces.ssdiDocumentSeriesParams => new DocumentSeriesParams(),
            _ => new DocumentSeriesUserParams()
        };

        public Series GetSeries(SeriesParams Params) =>
            Read("\"Series\" = $0", Params.Series).FirstOrDefault() ?? throw new InvalidOperationException("No series " + Params.Series);

        public Series GetDefaultSeries(DocumentTypeParams Params)
        {
            object series = company.Scalar("SELECT COALESCE((SELECT \"DfltSeries\" FROM \"NNM2\" WHERE \"ObjectCode\" = $0 AND \"UserSign\" = $1), " +
                "(SELECT \"DfltSeries\" FROM \"ONNM\" WHERE \"ObjectCode\" = $0))", Params.Document, company.UserSignature);
            return GetSeries(new SeriesParams { Series = series is DBNull ? 0 : Convert.ToInt32(series) });
        }

        public SeriesCollection GetDocumentSeries(DocumentTypeParams Params)
        {
            SeriesCollection collection = new SeriesCollection();
            collection.AddRange(Read("\"ObjectCode\" = $0", Params.Document));
            return collection;
        }

        public void SetDefaultSeriesForCurrentUser(DocumentSeriesParams Params) => SetDefaultSeries(Params, company.UserSignature);

        public void SetDefaultSeriesForUser(DocumentSeriesUserParams Params) => SetDefaultSeries(Params, Params.User);

        public void SetDefaultSeriesForAllUsers(DocumentSeriesParams Params)
        {
            CheckSeries(Params);
            company.Execute("DELETE FROM \"NNM2\" WHERE \"ObjectCode\" = $0; INSERT OR REPLACE INTO \"ONNM\" VALUES ($0, $1)", Params.Document, Params.Series);
        }

        private void SetDefaultSeries(DocumentSeriesParams Params, int user)
        {
            CheckSeries(Params);
            company.Execute("INSERT OR REPLACE INTO \"NNM2\" VALUES ($0, $1, $2)", Params.Document, user, Params.Series);
        }

        private void CheckSeries(DocumentSeriesParams Params)
        {
            if (Read("\"Series\" = $0 AND \"ObjectCode\" = $1", Params.Series, Params.Document).Count == 0)
            {
                throw new InvalidOperationException("Series " + Params.Series + " is not a series of document " + Params.Document);
            }
        }

        private List<Series> Read(string where, params object[] values)
        {
            List<Series> series = new List<Series>();
            using SqliteCommand command = company.Command("SELECT \"SeriesName\", \"ObjectCode\" FROM \"NNM1\" WHERE " + where + " ORDER BY \"Series\"", values);
            using SqliteDataReader reader = command.ExecuteReader();
            while (reader.Read()) series.Add(new Series { Name = reader.GetString(0), Document = reader.GetString(1) });
            return series;
        }
    }

    public class SeriesParams
    {
        public int Series { get; set; }
    }

    public class DocumentTypeParams
    {
        public string Document { get; set; }
        public string DocumentSubType { get; set; }
    }

    public class DocumentSeriesParams : DocumentTypeParams
    {
        public int Series { get; set; }
    }

    public class DocumentSeriesUserParams : DocumentSeriesParams
    {
        public int User { get; set; }
    }

    public class Series
    {
        public string Name { get; internal set; }
        public string Document { get; internal set; }
    }

    public class SeriesCollection : List<Series>
    {
    }
}
