/*
 * Maintains a SQL Server Compact database with two tables, Scans and ScanStatus, which are linked
 * by a station string in column 0. Scans is reached through its CUSTBY index and ScanStatus
 * through its STATION or SCANTIME index. Two methods count rows. The delete methods open
 * scrollable, updatable TableDirect cursors and walk one table backwards from its last row,
 * deleting rows and seeking the same station in the other table. Column 29 of Scans counts that
 * station's ScanStatus rows: deleting a ScanStatus row lowers it, and in some methods a counter at
 * 0 or 1 makes the Scans row itself a deletion candidate. Most deletion paths raise the static
 * DbProgStep event once per deleted row, while Verify and Shrink work on the database file through
 * SqlCeEngine.
 */
using System;
using System.Text;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Data;

namespace IDVisorTouch
{
    /// <summary>
    /// All members are static, so the event is shared across the process. Each method opens and
    /// closes its own connection from the string it is given, so no connection is kept between
    /// calls.
    /// </summary>
    public class DBSize
    {
        /// <summary>
        /// Subscribers get one call for each deleted row in DecreaseCustDBSize, DecreaseScanDBSize
        /// and DeleteByDate. Counter updates raise nothing, and DeleteFirstRecord and DeleteAll
        /// raise nothing.
        /// </summary>
        public static event EventHandler DbProgStep;

        // -----------------------------------------------------------
        /// <summary>
        /// 标签数据获取。
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static int GetScansCount(String connectionString)
        {
            SqlCeConnection objConnection = null;
            try
            {
                objConnection = new SqlCeConnection(connectionString);
                objConnection.Open();

                SqlCeCommand objCommand = objConnection.CreateCommand();
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandText = "Select Count(*) From Scans";
                objCommand.Prepare();
                // ExecuteScalar returns COUNT(*) as an object, which is turned into text and then
                // parsed by Convert.ToInt32.
                string strCount = objCommand.ExecuteScalar().ToString();
                int iCount = System.Convert.ToInt32(strCount);
                objCommand.Dispose();
                objConnection.Close();

                return iCount;
            }
            catch (System.Threading.ThreadAbortException)
            {
                // An aborted thread gets 0 back, with no message and no log entry.
                return 0;
            }
            catch (Exception ex)
            {
                // Any other failure is shown and logged, and then 0 is returned, so a caller
                // cannot tell an empty Scans table from a failed query.
                System.Windows.Forms.MessageBox.Show("GetScansCount Exception:" + ex.Message);
                FileManager.FileStore.WriteErrLogFile("GetScansCount Exception:" + ex.Message);
                return 0;
            }
            finally
            {
                // This second close covers the exception paths; on success the connection was
                // already closed above.
                if (objConnection != null) objConnection.Close();
            }
        }


        /// <summary>
        /// 报警数据获取。
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static int GetStatusCount(String connectionString)
        {
            SqlCeConnection objConnection = null;
            try
            {
                objConnection = new SqlCeConnection(connectionString);
                objConnection.Open();

                SqlCeCommand objCommand = objConnection.CreateCommand();
                objCommand.CommandType = CommandType.Text;
                // Counts ScanStatus rows the same way GetScansCount counts Scans, and likewise
                // returns 0 both for an empty table and after any caught exception.
                objCommand.CommandText = "Select Count(*) From SCANSTATUS";
                objCommand.Prepare();
                string strCount = objCommand.ExecuteScalar().ToString();
                int iCount = System.Convert.ToInt32(strCount);
                objConnection.Close();

                return iCount;
            }
            catch (System.Threading.ThreadAbortException)
            {
                return 0;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetStatusCount Exception:" + ex.Message);
                FileManager.FileStore.WriteErrLogFile("GetStatusCount Exception:" + ex.Message);
                return 0;
            }
            finally
            {
                if (objConnection != null) objConnection.Close();
            }
        }

        /// <summary>
        /// 减少指定数量的ScanStatus库数据的记录,如果该记录是数据库最后的一条记录，则删除全部记录。
        /// </summary>
        /// <param name="quantity">减少的记录数量</param>
        /// <param name="bDeleteTagCust">True:直接删除; False:如过Scans表中的TAGCUST为空且时间到期则删除；</param>
        /// <param name="connectionString">需要处理的数据库文件连接</param>
        /// <returns>返回减少的记录数量</returns>
        public static int DecreaseCustDBSize(int quantity, bool bDeleteTagCust, String connectionString)
        {
            string strStation;
            int number = 0;
            int iCountIntervalItems = 0;//间隔数目
            int iCount = 0; //删除算数
            int iCompareItems = 0;

            

            // The wait cursor is reset in the finally block, so it comes back even when an
            // exception is caught.
            Cursor.Current = Cursors.WaitCursor;
            SqlCeConnection objConnection = null;
            try
            {
                objConnection = new SqlCeConnection(connectionString);
                objConnection.Open();
                //箱号及时间搜索
                SqlCeCommand objCommandCustBy = objConnection.CreateCommand();
                objCommandCustBy.CommandText = "Scans";
                objCommandCustBy.CommandType = CommandType.TableDirect;
                objCommandCustBy.IndexName = "CUSTBY";
                // The cursor needs both options: it moves backwards with ReadPrevious and deletes
                // through itself.
                SqlCeResultSet resultSetCountCustScans = objCommandCustBy.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                iCountIntervalItems = resultSetCountCustScans.GetList().Count;// 获取主要记录的数

                //ScanStatus库状态搜索
                SqlCeCommand objCommand = objConnection.CreateCommand();
                objCommand.CommandText = "ScanStatus";
                objCommand.CommandType = CommandType.TableDirect;
                objCommand.IndexName = "STATION";
                // This second cursor is ordered by the STATION index, so Seek can find the
                // ScanStatus rows for the station of the Scans row being visited.
                SqlCeResultSet resultSet = objCommand.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);

 


                // Starts at the last row in CUSTBY order and walks toward the first.
                resultSetCountCustScans.ReadLast();

                // Stops once quantity Scans rows are deleted or every Scans row has been visited;
                // iCompareItems counts visits and iCount counts deletions. Example: quantity 2 and
                // three Scans rows, where the first row visited is not eligible and the next two
                // are. That gives three visits, two deletions and a return value of 2.
                while ((iCount < quantity) && (iCompareItems < iCountIntervalItems))
                {
                    strStation = resultSetCountCustScans.GetString(0);
                    // Column 29 sets how many ScanStatus rows to remove for this station. Each
                    // pass seeks the first remaining row with that station, so if the counter is
                    // larger than the real number of rows, the extra seeks find nothing and delete
                    // nothing.
                    number = resultSetCountCustScans.GetInt32(29);
                    if (bDeleteTagCust)
                    {
                        if (number > 0)
                        {
                            for (int i = 0; i < number; i++)
                            {
                                // An InvalidOperationException on one ScanStatus row is logged and
                                // the loop goes on with the next pass, so one failing row does not
                                // end the run.
                                try
                                {
                                    if (resultSet.Seek(DbSeekOptions.FirstEqual, strStation))//STATION---数据库状态库主键搜索
                                    {
                                        resultSet.Read();
                                        resultSet.Delete();
                                        OnDbProgStep();
                                    }
                                }
                                catch (System.InvalidOperationException ex)
                                {
                                    FileManager.FileStore.WriteErrLogFile("Delete ScansStatus exception at station: " + strStation + ex.Message);
                                }
                            }
                        }
                        // The Scans row goes after its ScanStatus rows and counts toward quantity.
                        // ScanStatus deletions are not counted; they are only reported through
                        // DbProgStep.
                        resultSetCountCustScans.Delete();
                        iCount++;
                        OnDbProgStep();
                    }
                    else
                        if ((resultSetCountCustScans.GetString(19).Length == 0) || (DateTime.Now > resultSetCountCustScans.GetDateTime(23)))
                        {
                            if (number > 0)
                            {
                                for (int i = 0; i < number; i++)
                                {
                                    try
                                    {
                                        if (resultSet.Seek(DbSeekOptions.FirstEqual, strStation))
                                        {
                                            resultSet.Read();
                                            resultSet.Delete();
                                            OnDbProgStep();
                                        }
                                    }
                                    catch (System.InvalidOperationException ex)
                                    {
                                        FileManager.FileStore.WriteErrLogFile("Delete ScansStatus exception at station: " + strStation + ex.Message);
                                    }
                                }
                            }
                            resultSetCountCustScans.Delete();
                            iCount++;
                            OnDbProgStep();
                        }
                    // Moves back on both the deleting and the skipping path, keeping the cursor in
                    // step with iCompareItems.
                    resultSetCountCustScans.ReadPrevious();
                    iCompareItems++;
                }
                resultSet.Close();
                objCommand.Dispose();
                resultSetCountCustScans.Close();
                objCommandCustBy.Dispose();
                objConnection.Close();
            }
            catch (System.Threading.ThreadAbortException)
            {
#pragma warning disable 0168 // variable declared but not used.
            }
            catch (Exception ex)
#pragma warning restore 0168
            {
                // iCount still holds the Scans rows deleted before the failure, and that partial
                // count is what gets returned.
                MessageBox.Show("DecreaseScanDBSize Exception:" + ex.Message);
                FileManager.FileStore.WriteErrLogFile("DecreaseScanDBSize Exception:" + ex.Message);
            }
            finally
            {
                if (objConnection != null) objConnection.Close();
                Cursor.Current = Cursors.Default;
            }
            return iCount;
        }

        /// <summary>
        /// 减少指定数量的Scans库数据的记录,如果该记录是数据库最后的一条记录，则删除全部记录,也删除ScanStatus库相关记录
        /// </summary>
        /// <param name="quantity">减少的记录数量</param>
        /// <param name="bDeleteTagCust">True:直接删除; False:如过Scans表中的TAGCUST为空且时间到期则删除；</param>
        /// <param name="connectionString">需要处理的数据库文件连接</param>
        /// <returns>返回减少的记录数量</returns>
        public static int DecreaseScanDBSize(int quantity, bool bDeleteTagCust, String connectionString)
        {
            string strStation;

            int number = 0;
            int countOfRead = 0;
            int iCount = 0;

            Cursor.Current = Cursors.WaitCursor;
            SqlCeConnection objConnection = null;
            try
            {
                objConnection = new SqlCeConnection(connectionString);
                objConnection.Open();

                SqlCeCommand objCommand = objConnection.CreateCommand();
                objCommand.CommandText = "ScanStatus";
                objCommand.CommandType = CommandType.TableDirect;
                // In SCANTIME order, the walk from the last row visits ScanStatus rows from the
                // end of that index backwards.
                objCommand.IndexName = "SCANTIME";
                SqlCeResultSet resultSet = objCommand.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                // number caps the loop at the rows present when the cursor opened, so the
                // delete-and-step-back loop never goes past the first row.
                number = resultSet.GetList().Count;

                SqlCeCommand objCommandCustBy = objConnection.CreateCommand();
                objCommandCustBy.CommandText = "Scans";
                objCommandCustBy.CommandType = CommandType.TableDirect;
                objCommandCustBy.IndexName = "CUSTBY";
                SqlCeResultSet resultSetCountCustScans = objCommandCustBy.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);

                resultSet.ReadLast();
                // countOfRead and iCount rise together, so the loop ends at quantity or at number,
                // whichever is lower. Example: quantity 5 with 3 ScanStatus rows deletes 3 rows
                // and returns 3.
                while ((countOfRead < quantity) && (iCount < number))
                {
                    // The station key is read before Delete, because the Scans lookup below needs
                    // it.
                    strStation = resultSet.GetString(0);
                    resultSet.Delete();

                    countOfRead++;
                    resultSet.ReadPrevious();
                    iCount++;
                    OnDbProgStep();
                    if (resultSetCountCustScans.Seek(DbSeekOptions.FirstEqual, strStation))  // 使用箱号索引进行搜索
                    {
                        resultSetCountCustScans.Read();
                        // A counter of 0 or 1 makes the Scans row a deletion candidate. With
                        // bDeleteTagCust it is deleted outright; otherwise it is deleted only when
                        // column 19 is empty or the column 23 time has passed. If neither holds,
                        // the row stays with its counter unchanged.
                        if ((resultSetCountCustScans.GetInt32(29) == 1) || (resultSetCountCustScans.GetInt32(29) == 0))
                        {
                            if (bDeleteTagCust)
                            {
                                resultSetCountCustScans.Delete();
                                OnDbProgStep();
                            }
                            else
                                if ((resultSetCountCustScans.GetString(19).Length == 0) ||
                                    (DateTime.Now > resultSetCountCustScans.GetDateTime(23)))
                                {
                                    resultSetCountCustScans.Delete();
                                    OnDbProgStep();
                                }
                        }
                        else
                            if (resultSetCountCustScans.GetInt32(29) > 0)
                            {
                                // A counter above 1 drops by one and is written back with Update;
                                // for example, 3 becomes 2 and the row stays. Updates raise no
                                // DbProgStep.
                                resultSetCountCustScans.SetInt32(29, resultSetCountCustScans.GetInt32(29) - 1);
                                resultSetCountCustScans.Update();
                            }
                    }
                }
                resultSetCountCustScans.Close();     //   2013年5月27日 --资源关闭    
                objCommandCustBy.Dispose();
                objCommand.Dispose();
                resultSet.Close();
                objConnection.Close();
            }
            catch (System.Threading.ThreadAbortException)
            {
#pragma warning disable 0168 // variable declared but not used.
            }
            catch (Exception ex)
#pragma warning restore 0168
            {
                MessageBox.Show("DecreaseScanDBSize Exception:" + ex.Message);
                FileManager.FileStore.WriteErrLogFile("DecreaseScanDBSize Exception:" + ex.Message);
            }
            finally
            {
                if (objConnection != null) objConnection.Close();
                Cursor.Current = Cursors.Default;
            }
            // Returns the number of ScanStatus rows deleted; Scans rows deleted along the way are
            // not included.
            return countOfRead;
        }

        /// <summary>
        /// 删除指定时间范围内的所有数据包括ScanStatus库和Scans库内的指定时间范围内的所有数据。
        /// </summary>
        /// <param name="dtStart">起始时间</param>
        /// <param name="dtEnd">终止时间</param>
        /// <param name="connectionString">需要处理的数据库文件连接</param>
        /// <returns>返回删除的记录数量</returns>
        public static int DeleteByDate(DateTime dtStart, DateTime dtEnd, String connectionString)
        {
            string strStation;
            int number = 0;

            Cursor.Current = Cursors.WaitCursor;
            SqlCeConnection objConnection = null;
            try
            {
                objConnection = new SqlCeConnection(connectionString);
                objConnection.Open();

                SqlCeCommand objCommand = objConnection.CreateCommand();
                objCommand.CommandText = "ScanStatus";
                objCommand.CommandType = CommandType.TableDirect;
                objCommand.IndexName = "SCANTIME";
                // The range on the SCANTIME index takes dtEnd as the start key and dtStart as the
                // end key, inclusive at the start. Only rows inside that range appear in the
                // result set.
                objCommand.SetRange(DbRangeOptions.InclusiveStart, new object[] { dtEnd }, new object[] { dtStart });
                SqlCeResultSet resultSet = objCommand.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                // number is fixed before any deletion and is also the return value, so it reports
                // the ScanStatus rows found in range. If an exception stops the loop early, this
                // full count is still returned.
                number = resultSet.GetList().Count;

                SqlCeCommand objCommandCustBy = objConnection.CreateCommand();
                objCommandCustBy.CommandText = "Scans";
                objCommandCustBy.CommandType = CommandType.TableDirect;
                objCommandCustBy.IndexName = "CUSTBY";  
                SqlCeResultSet resultSetCustBy = objCommandCustBy.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);

                resultSet.ReadLast();

                // The walk is the same as in DecreaseScanDBSize, but with no quantity cap: every
                // row in range is deleted.
                for (int i = 0; i < number; i++)
                {
                    strStation = resultSet.GetString(0);
                    resultSet.Delete();
                    resultSet.ReadPrevious();
                    OnDbProgStep();

                    if (resultSetCustBy.Seek(DbSeekOptions.FirstEqual, strStation))  // 使用箱号索引进行搜索
                    {
                        resultSetCustBy.Read();
                        // There is no bDeleteTagCust switch here. A Scans row with a counter of 0
                        // or 1 is deleted only when column 19 is empty or the column 23 time has
                        // passed; higher counters drop by one.
                        if ((resultSetCustBy.GetInt32(29) == 1) || (resultSetCustBy.GetInt32(29) == 0))
                        {
                            if ((resultSetCustBy.GetString(19).Length == 0) ||
                                (DateTime.Now > resultSetCustBy.GetDateTime(23)))
                            {
                                resultSetCustBy.Delete();
                                OnDbProgStep();
                            }
                        }
                        else
                            if (resultSetCustBy.GetInt32(29) > 0)
                            {
                                resultSetCustBy.SetInt32(29, resultSetCustBy.GetInt32(29) - 1);
                                resultSetCustBy.Update();
                            }
                    }
                }
                resultSetCustBy.Close();
                objCommandCustBy.Dispose();
                objCommand.Dispose();
                resultSet.Close();
                objConnection.Close();
            }
            catch (System.Threading.ThreadAbortException)
            {
#pragma warning disable 0168 // variable declared but not used.
            }
            catch (Exception ex)
#pragma warning restore 0168
            {
                MessageBox.Show("DeleteByDate Exception:" + ex.Message);
                FileManager.FileStore.WriteErrLogFile("DeleteByDate Exception:" + ex.Message);
            }
            finally
            {
                if (objConnection != null) objConnection.Close();
                Cursor.Current = Cursors.Default;
            }
            return number;
        }

        /// <summary>
        /// 删除最近24小时内的记录
        /// </summary>
        /// <param name="connectionString">需要处理的数据库文件连接</param>
        public static int Delete24Hours(String connectionString)
        {
            DateTime dtStart = new DateTime(2000, 1, 1);
            // The window runs from a fixed start date to exactly 24 hours before now, and the work
            // is done by DeleteByDate.
            DateTime dtEnd = DateTime.Now.AddHours(-24);

            return DeleteByDate(dtStart, dtEnd, connectionString);
        }

        /// <summary>
        /// 删除最近7天内的记录
        /// </summary>
        /// <param name="connectionString">需要处理的数据库文件连接</param>
        public static int Delete7Days(String connectionString)
        {
            DateTime dtStart = new DateTime(2000, 1, 1);
            // 168 hours is 7 × 24; apart from this offset the method matches Delete24Hours.
            DateTime dtEnd = DateTime.Now.AddHours(-168);

            return DeleteByDate(dtStart, dtEnd, connectionString);
        }

        /// <summary>
        /// 删除最近30天内的记录
        /// </summary>
        /// <param name="connectionString">需要处理的数据库文件连接</param>
        public static int Delete30Days(String connectionString)
        {
            DateTime dtStart = new DateTime(2000, 1, 1);
            // 720 hours is 30 × 24, so this is always 30 days, whatever the calendar month.
            DateTime dtEnd = DateTime.Now.AddHours(-720);

            return DeleteByDate(dtStart, dtEnd, connectionString);
        }

        /// <summary>
        /// 删除ScanStatus库的第一个记录及相同STATION的Scans中的记录(controled by the TagCount decrease by 1)
        /// </summary>
        /// <param name="connectionString">需要处理的数据库文件连接</param>
        public static void DeleteFirstRecord(String connectionString)
        {
            string strStation;
            // There is no try block, so any failure, including opening the connection, goes
            // straight to the caller.
            SqlCeConnection objConnection = new SqlCeConnection(connectionString);
            objConnection.Open();

            SqlCeCommand objCommand = objConnection.CreateCommand();
            objCommand.CommandType = CommandType.TableDirect;
            objCommand.CommandText = "ScanStatus";
            objCommand.IndexName = "SCANTIME";

            SqlCeResultSet resultSet = objCommand.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
            // With no ScanStatus rows, nothing is deleted and the Scans cursor is never opened.
            if (resultSet.HasRows)
            {
                SqlCeCommand objCommandCustBy = objConnection.CreateCommand();
                objCommandCustBy.CommandText = "Scans";
                objCommandCustBy.CommandType = CommandType.TableDirect;
                objCommandCustBy.IndexName = "CUSTBY";  
                SqlCeResultSet resultSetCustBy = objCommandCustBy.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                // The row taken is the last one in SCANTIME order.
                resultSet.ReadLast();
                strStation = resultSet.GetString(0);
                resultSet.Delete();
                if (resultSetCustBy.Seek(DbSeekOptions.FirstEqual, strStation))
                {
                    resultSetCustBy.Read();
                    // Only the counter changes here. The Scans row is never deleted, even at 0,
                    // and a counter of 0 stays 0.
                    if (resultSetCustBy.GetInt32(29) > 0)
                    {
                        resultSetCustBy.SetInt32(29, resultSetCustBy.GetInt32(29) - 1);
                        resultSetCustBy.Update();
                    }
                }

                resultSetCustBy.Close();
                objCommandCustBy.Dispose();
            }
            objCommand.Dispose();
            resultSet.Close();
            objConnection.Close();
        }

        /// <summary>
        /// 删除ScanStatus和Scans库中的所有记录
        /// </summary>
        /// <param name="connectionString">需要处理的数据库文件连接</param>
        /// <returns>返回ScanStatus库删除的记录数量</returns>
        public static int DeleteAll(String connectionString)
        {
            string strStation;
            int number = 0;
            Cursor.Current = Cursors.WaitCursor;
            SqlCeConnection objConnection = null;
            try
            {
                objConnection = new SqlCeConnection(connectionString);
                objConnection.Open();

                SqlCeCommand objCommand = objConnection.CreateCommand();
                objCommand.CommandText = "ScanStatus";
                objCommand.CommandType = CommandType.TableDirect;
                objCommand.IndexName = "SCANTIME";
                SqlCeResultSet resultSetScanStatus = objCommand.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);

                SqlCeCommand objCommandCustBy = objConnection.CreateCommand();
                objCommandCustBy.CommandText = "Scans";
                objCommandCustBy.CommandType = CommandType.TableDirect;
                objCommandCustBy.IndexName = "CUSTBY"; 
                SqlCeResultSet resultSetCustBySCAN = objCommandCustBy.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);

                // number is counted before deleting and is returned, so it reports the ScanStatus
                // rows found. No DbProgStep is raised in this method.
                number = resultSetScanStatus.GetList().Count;
                resultSetScanStatus.ReadLast();
                // Every ScanStatus row is deleted, but each matching Scans row only has its
                // counter lowered by one, never below 0, so Scans rows stay in the table. Example:
                // a Scans row with counter 2 and two ScanStatus rows ends at 0.
                for (int i = 0; i < number; i++)
                {
                    strStation = resultSetScanStatus.GetString(0);
                    resultSetScanStatus.Delete();
                    resultSetScanStatus.ReadPrevious();

                    if (resultSetCustBySCAN.Seek(DbSeekOptions.FirstEqual, strStation))
                    {
                        resultSetCustBySCAN.Read();
                        if (resultSetCustBySCAN.GetInt32(29) > 0)
                        {
                            resultSetCustBySCAN.SetInt32(29, resultSetCustBySCAN.GetInt32(29) - 1);
                            resultSetCustBySCAN.Update();
                        }
                    }
                }

                resultSetCustBySCAN.Close();
                objCommandCustBy.Dispose();
                objCommand.Dispose();
                resultSetScanStatus.Close();
                objConnection.Close();
            }
            catch (System.Threading.ThreadAbortException)
            {
#pragma warning disable 0168 // variable declared but not used.
            }
            catch (Exception ex)
#pragma warning restore 0168
            {
                MessageBox.Show("DeleteAll Exception:" + ex.Message);
                FileManager.FileStore.WriteErrLogFile("DeleteAll Exception:" + ex.Message);
            }
            finally
            {
                if (objConnection != null) objConnection.Close();
                Cursor.Current = Cursors.Default;
            }
            return number;
        }

        // -----------------------------------------------------------
        /// <summary>
        /// 数据管理
        /// </summary>
        /// <param name="bShowMessage"></param>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static bool Verify(bool bShowMessage, String connectionString)
        {
            // Shrinks, then verifies. On failure it warns, repairs with RecoverCorruptedRows, and
            // verifies again. It returns false if the second check also fails or an exception other
            // than an abort is thrown; an abort leaves bReturn at its initial true.
            bool bReturn = true;
            SqlCeEngine objSqlCEEngine = null;
            try
            {
                objSqlCEEngine = new SqlCeEngine(connectionString);

                // Shrink runs before the first Verify, so the check sees the compacted file.
                objSqlCEEngine.Shrink();

                if (!objSqlCEEngine.Verify())
                {
                    MessageBox.Show("Database corrupted! Please contact Brabeno customer support!", "Warning");
                    // RecoverCorruptedRows keeps the rows that can still be read. The same
                    // connection string is passed again, and the second Verify decides the result.
                    objSqlCEEngine.Repair(connectionString, RepairOption.RecoverCorruptedRows);
                    if (!objSqlCEEngine.Verify())
                    {
                        bReturn = false;
                    }
                }
                else
                {
                    // bShowMessage only controls the success message; the corruption warning above
                    // is always shown.
                    bReturn = true;
                    if (bShowMessage)
                    {
                        MessageBox.Show("Database verified and ok!", "Warning");
                    }
                }
                objSqlCEEngine.Dispose();

                return bReturn;
            }
            catch (System.Threading.ThreadAbortException)
            {
#pragma warning disable 0168 // variable declared but not used.
            }
            catch (Exception ex)
#pragma warning restore 0168
            {
                MessageBox.Show("Verify DB Size Exception:" + ex.Message);
                FileManager.FileStore.WriteErrLogFile("Verify DB Size Exception:" + ex.Message);
                // Any failure other than an abort, including one from Shrink or Repair, makes the
                // method return false.
                bReturn = false;
            }
            finally
            {
                if (objSqlCEEngine != null) objSqlCEEngine.Dispose();
            }
            return bReturn;
        }

        /// <summary>
        /// 释放数据库存贮空间
        /// </summary>
        /// <param name="connectionString"></param>
        public static void Shrink(String connectionString)
        {
            // There is no exception handling here, so errors from creating the engine or shrinking
            // go to the caller.
            SqlCeEngine objSqlCEEngine = new SqlCeEngine(connectionString);

            // Shrink compacts the database file in place, reclaiming unused pages.
            objSqlCEEngine.Shrink();
            objSqlCEEngine.Dispose();
        }

        /// <summary>
        /// Handlers run synchronously on the deleting thread, inside the open cursor loops, so a
        /// slow handler slows the deletion itself.
        /// </summary>
        private static void OnDbProgStep()
        {
            // The null check skips raising the event when no handler is attached. Because the
            // event is static there is no instance, so the delegate itself is passed as the
            // sender.
            if (DbProgStep != null)
                DbProgStep(DbProgStep, EventArgs.Empty);
        }
    }
}
