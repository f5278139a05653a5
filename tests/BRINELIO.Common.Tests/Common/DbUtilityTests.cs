/*
 * Exercises the database helpers: the text of the paged SQL that PagedDbHelper builds, the order
 * in which PubConstant looks up connection strings, ObjectProperty's property list and setters,
 * and AssembleInfo.CanSetted on rows and readers. Row and Holder<T> are the sample types whose
 * properties are read. Holder<T> is nested inside itself to make generic types no earlier call has
 * seen, so each round of the concurrent test asks about a new type.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Threading;
using BRINELIO.Common.DBUtility;
using Xunit;

namespace BRINELIO.Common.Tests.Common
{
    public class Row
    {
        /// <summary>
        /// Properties with this attribute report the attribute's column name; Age has none, so its
        /// ColumnName is null.
        /// </summary>
        [DataColumn("user_name")]
        public string Name { get; set; }

        public int Age { get; set; }

        /// <summary>
        /// Get-only, and GetProperties is expected to leave it out of the list.
        /// </summary>
        public int ReadOnly { get { return 1; } }
    }

    public class Holder<T>
    {
        public T Value { get; set; }
    }

    public class DbUtilityTests
    {
        [Fact]
        public void PagedSqlCountsThenPagesFromTheNearerEnd()
        {
            // Page 2 of 10 rows skips (2-1)*10 = 10 rows in the forward query. The other branch
            // reads from the back: with @TotalCount 95 and @TotalPage 10 it gives @EndPageSize
            // 95-9*10 = 5 and @StartSize 5+(10-2-1)*10 = 75.
            string sql = PagedDbHelper.GetSqlStringByPaged("[Users]", "[Id]", "[Id],[Name]", 2, 10, "[Age]>1", null);
            Assert.Contains("SELECT @TotalCount=COUNT([Id]) FROM [Users] WHERE [Age]>1;", sql);
            Assert.Contains("IF @HalfTotalPage>=2 BEGIN  SELECT [Id],[Name] FROM [Users]  WHERE [Age]>1  ORDER BY [Id] DESC  OFFSET 10 ROWS FETCH NEXT 10 ROWS ONLY;", sql);
            Assert.Contains("ELSE IF @TotalPage=2  BEGIN  SET @EndPageSize=@TotalCount-((@TotalPage-1)*10);", sql);
            Assert.Contains("SELECT TOP(@EndPageSize) [Id] FROM [Users] WHERE [Age]>1  ORDER BY [Id] ASC", sql);
            Assert.Contains("SET @StartSize=@EndPageSize+(@TotalPage-2-1)*10", sql);

            string sorted = PagedDbHelper.GetSqlStringByPaged("Users", "Id", "*", 1, 20, null, "[Name] ASC,[Age]");
            // A caller's sort expression is used as given going forwards, and with every key
            // turned to DESC for the backward query. So [Age], which has no direction, becomes
            // [Age] DESC.
            Assert.Contains("ORDER BY [Name] ASC,[Age]  OFFSET 0 ROWS FETCH NEXT 20 ROWS ONLY;", sorted);
            Assert.Contains("ORDER BY [Name] DESC,[Age] DESC", sorted);
        }

        [Fact]
        public void ConnectionStringsComeFromAppSettingsThenConnectionStringsThenDefaultAndAreDecrypted()
        {
            // The expected strings must match the entries in the test run's configuration. The
            // method name gives the lookup order: app settings, then connection strings, then the
            // default.
            Assert.Equal("Server=app;Database=A", PubConstant.ConnectionString);
            Assert.Equal("Server=cs;Database=B", PubConstant.GetConnectionString("Reports"));
            Assert.Equal("Server=default;Database=C", PubConstant.GetConnectionString("Missing"));
        }

        [Fact]
        public void ObjectPropertiesUseColumnNamesAndEmittedSetters()
        {
            ObjectProperty[] properties = ObjectProperty.GetProperties(typeof(Row));
            Assert.Equal(new[] { "Name", "Age" }, properties.Select(p => p.Info.Name).ToArray());
            Assert.Equal("user_name", properties[0].ColumnName);
            Assert.Null(properties[1].ColumnName);

            var row = new Row();
            // The setters take object values, so a string and a boxed int are assigned without
            // casts.
            properties[0].Setter(row, "Tom");
            properties[1].Setter(row, 30);
            Assert.Equal("Tom", row.Name);
            Assert.Equal(30, row.Age);
        }

        [Fact]
        public void PropertiesOfANewTypeCanBeAskedForByThreadsAtOnce()
        {
            var errors = new ConcurrentBag<Exception>();
            Type type = typeof(int);
            for (int round = 0; round < 20; round++)
            {
                // Each round wraps the previous type once more (Holder<int>, then
                // Holder<Holder<int>>, and so on), so every round asks for the properties of a
                // type not requested before.
                type = typeof(Holder<>).MakeGenericType(type);
                Type fresh = type;
                var barrier = new Barrier(4);
                var threads = Enumerable.Range(0, 4).Select(_ => new Thread(() =>
                {
                    // All four threads wait here and then call GetProperties together, which is
                    // when a shared cache sees concurrent first use.
                    barrier.SignalAndWait();
                    try
                    {
                        Assert.Equal("Value", ObjectProperty.GetProperties(fresh).Single().Info.Name);
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are caught on the worker threads and collected, so any
                        // failure is reported by the Assert.Empty on the test thread.
                        errors.Add(ex);
                    }
                })).ToList();
                threads.ForEach(t => t.Start());
                threads.ForEach(t => t.Join());
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void CanSettedNeedsAPresentNonNullColumn()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Age", typeof(int));
            // Age holds DBNull here, which counts as not settable, just like a missing column.
            table.Rows.Add("Tom", null);

            DataRow dataRow = table.Rows[0];
            Assert.True(AssembleInfo.CanSetted(dataRow, "Name"));
            Assert.False(AssembleInfo.CanSetted(dataRow, "Age"));
            Assert.False(AssembleInfo.CanSetted(dataRow, "Missing"));

            using (IDataReader reader = table.CreateDataReader())
            {
                // Read moves onto the only row; before it the reader has no current values.
                reader.Read();
                // A lower-case name still matches the Name column, so lookup through a reader
                // ignores case.
                Assert.True(AssembleInfo.CanSetted(reader, "name"));
                Assert.False(AssembleInfo.CanSetted(reader, "Age"));
                Assert.False(AssembleInfo.CanSetted(reader, "Missing"));
            }
        }
    }
}
