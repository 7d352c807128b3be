// The Miner grid's data set: one table, WSMiner, with a row per DMS
// object. Its columns are what WSDataAdapter writes: "moniker" (the object's ID) and one column per
// profile attribute, named by the attribute's number. Dates are DateTime and sizes Int64 (the types
// WSCustomGroup groups by); every other column holds the value as the DMS gives it. The table also
// carries what WSMinerForm copies beside the rows: Overflow (the DMS had more hits than it returned)
// and View (which kind of result the search gave).
using System;
using System.Collections.Generic;
using System.Data;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;

namespace Jaldenex.Worksite.Windows
{
    public class WorkSiteDataSet : DataSet
    {
        public enum WSView
        {
            NONE,
            DOCUMENT,
            EMAIL,
            WORKSPACE,
        }

        private readonly WSMinerDataTable _tableWSMiner;

        public WorkSiteDataSet()
        {
            _tableWSMiner = new WSMinerDataTable();
            Tables.Add(_tableWSMiner);
        }

        public WSMinerDataTable WSMiner
        {
            get { return _tableWSMiner; }
        }

        public class WSMinerDataTable : DataTable
        {
            public WSMinerDataTable() : base("WSMiner")
            {
                Columns.Add("moniker", typeof(string));
                var seen = new HashSet<int>();
                foreach (imProfileAttributeID id in Enum.GetValues(typeof(imProfileAttributeID)))
                {
                    if (seen.Add((int)id))
                        Columns.Add(((int)id).ToString(), ColumnType(id));
                }
            }

            public bool Overflow { get; set; }

            public WSView View { get; set; }

            public int Count
            {
                get { return Rows.Count; }
            }

            private static Type ColumnType(imProfileAttributeID id)
            {
                WSCaptions.CaptionDataTypes type;
                try
                {
                    type = WSCaptions.GetAttributeDataType(id);
                }
                catch (KeyNotFoundException)
                {
                    return typeof(object);
                }
                switch (type)
                {
                    case WSCaptions.CaptionDataTypes.DataType_DATE:
                    case WSCaptions.CaptionDataTypes.DataType_TIME:
                        return typeof(DateTime);
                    case WSCaptions.CaptionDataTypes.DataType_SIZE:
                        return typeof(long);
                    default:
                        return typeof(object);
                }
            }
        }
    }
}
