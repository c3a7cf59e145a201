/*
 * Carries the result of an activity search as a table of integers whose shape and cell width
 * depend on the search type. The constructor fixes rows, columns and bytes per cell,
 * UnserializeActivityData then fills the table from the packed body, and the getters read it.
 * Calling a getter before the table is filled throws a NullReferenceException. SDK code sets
 * StatusCode and ErrorMessage after construction.
 */
using System;
using System.IO;
using Briberio.Clients.Gateway.SDK.Recorder;

using MemoryStream = System.IO.MemoryStream;
using BitConverter = System.BitConverter;

namespace Briberio.Clients.Gateway.SDK.Events
{
    public class ActivitySearchEventArgs : EventArgs
    {
        private DateTime _searchTime;
        private SearchType _searchType;
        private Int32[][] _activityData; 
        private IActivityProvider _activityProvider;
        private ActivitySearchStatus _statusCode;
        private string _errorMessage;
        private int _rowCount;
        private int _colCount;
        private int _byteSize;

        public SearchType SearchType
        {
            get { return _searchType; }
        }

        public DateTime SearchTime
        {
            get { return _searchTime; }
        }

        public IActivityProvider ActivityProvider
        {
            get { return _activityProvider; }
        }

        public ActivitySearchStatus StatusCode
        {
            get { return _statusCode; }
            internal set { _statusCode = value; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            internal set { _errorMessage = value; }
        }

        public int RowCount
        {
            get { return _rowCount; }
        }

        public int ColumnCount
        {
            get { return _colCount; }
        }

        public ActivitySearchEventArgs(IActivityProvider aActivityProvider, DateTime aSearchTime, SearchType aSearchType)
        {
            _activityProvider = aActivityProvider;
            _searchTime = aSearchTime;
            _searchType = aSearchType;

            // Each cell takes the given byte count, so the expected body is rows times columns
            // times bytes: Hour 60x60x1 = 3600, Day 24x60x2 = 2880, Month 33x24x3 = 2376, Year
            // 12x33x4 = 1584. Any other value leaves a 0x0 table.
            switch (_searchType)
            {
                case SearchType.Hour:
                    SetTableParameters(60, 60, 1);
                    break;
                case SearchType.Day:
                    SetTableParameters(24, 60, 2);
                    break;
                case SearchType.Month:
                    SetTableParameters(33, 24, 3);
                    break;
                case SearchType.Year:
                    SetTableParameters(12, 33, 4);
                    break;
                default:
                    break;
            }
        }

        public int GetValue(int aRow, int aCol)
        {
            return _activityData[aRow][aCol];
        }

        public int GetRowSum(int aRow)
        {
            int lSum = 0;
            for (int i = 0; i < _colCount; i++)
            {
                lSum += _activityData[aRow][i];
            }
            return lSum;
        }

        /// <summary>
        /// Counts cells above zero rather than summing them: a row of 0, 3, 0, 5 gives 2 here and 8
        /// from GetRowSum.
        /// </summary>
        public int GetTimeSum(int aRow)
        {
            int lSum = 0;
            for (int i = 0; i < _colCount; i++)
            {
                if (_activityData[aRow][i] > 0)
                {
                    lSum++;
                }
            }
            return lSum;
        }

        internal void UnserializeActivityData(byte[] aSerializedData)
        {
            MemoryStream lStream = null;
            try
            {
                lStream = new MemoryStream(aSerializedData);

                // The four-byte buffer starts zeroed and each read fills only its first _byteSize
                // bytes, so the upper bytes stay zero and a narrow cell widens to Int32. With
                // BitConverter on a little-endian machine, Day bytes 0x10 0x01 become 272.
                byte[] data = new byte[4];

                _activityData = new Int32[_rowCount][];
                for (int i = 0; i < _rowCount; i++)
                {
                    _activityData[i] = new Int32[_colCount];

                    for (int j = 0; j < _colCount; j++)
                    {
                        lStream.Read(data, 0, _byteSize);
                        _activityData[i][j] = BitConverter.ToInt32(data, 0);
                    }
                }
            }
            finally
            {
                if (lStream != null)
                {
                    lStream.Close();
                }
            }
        }

        private void SetTableParameters(int aNumRows, int aNumCols, int aByteSize)
        {
            _rowCount = aNumRows;
            _colCount = aNumCols;
            _byteSize = aByteSize;
        }
    }
}
