/*
 * Checks the string forms that settings are saved in, and the grids that edit them.
 * StringFormTests converts XDataSource and XFileSize through their TypeDescriptor converters and
 * back, and shows how DisplayColumns and DataMap tidy the strings assigned to them. GridTests
 * loads an Employees data source's fields from the server behind StandInServer.Identity, fills a
 * FilterGrid or MapGrid from a saved string and expects the same string back.
 */
using System;
using System.ComponentModel;
using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework.Web.UI;
using Xunit;

namespace XFormDesigner.Framework.Tests
{
    /// <summary>
    /// The string forms the editors and controls keep their settings in.
    /// </summary>
    public class StringFormTests
    {
        [Fact]
        public void XDataSourceReadsBackFromItsStringForm()
        {
            // A filter term reads column->value|operator, here ID compared with >= against 10.
            XDataSource ds = new XDataSource("", "", "", "", "ID->10|>=", "", false);
            ds.DataSource = "Default";
            ds.TableName = "Employees";
            ds.PreventCache = true;

            // ToString gives the string form and the type's converter parses it back, so both
            // forms must match and every property set above must survive the trip.
            XDataSource back = (XDataSource)TypeDescriptor.GetConverter(typeof(XDataSource)).ConvertFromInvariantString(ds.ToString());

            Assert.Equal(ds.ToString(), back.ToString());
            Assert.Equal("Employees", back.TableName);
            Assert.Equal("ID->10|>=", back.Filter);
            Assert.True(back.PreventCache);
            Assert.Equal("", new XDataSource("").ToString());
        }

        [Fact]
        public void DisplayColumnsKeepColumnsWithoutValueButDataMapDropsThem()
        {
            XDataBrowserButton button = new XDataBrowserButton();
            // Spaces around names and widths are trimmed and the empty entry between ';;' is
            // dropped, while Age is kept though it has no width.
            button.DisplayColumns = " Name : 120px ;; Age ";
            Assert.Equal("Name:120px;Age", button.DisplayColumns);

            XDropDownList list = new XDropDownList();
            // Unlike DisplayColumns, a DataMap entry with nothing after '->' is removed.
            list.DataMap = "Name->Table.Name;Age->";
            Assert.Equal("Name->Table.Name", list.DataMap);
        }

        [Theory]
        [InlineData("1024KB", 1048576L, "1MB")]
        [InlineData(" 3 gb", 3221225472L, "3GB")]
        [InlineData("1500", 1500L, "1500")]
        [InlineData("", 0L, "")]
        public void FileSizeReadsUnits(string text, long size, string form)
        {
            // Units are read after trimming, in either case, and count in powers of 1024: 1024KB
            // is 1024 × 1024 = 1048576 bytes, written back as 1MB; 3 gb is 3 × 1024³ = 3221225472,
            // written 3GB; 1500 is no whole number of KB, so it stays plain bytes.
            XFileSize fileSize = (XFileSize)TypeDescriptor.GetConverter(typeof(XFileSize)).ConvertFromInvariantString(text);
            Assert.Equal(size, fileSize.Size);
            Assert.Equal(form, fileSize.ToString());
        }
    }

    /// <summary>
    /// The filter and map grids load a control's fields from the server and give its saved string
    /// back unchanged.
    /// </summary>
    [Collection("UI")]
    public class GridTests
    {
        /// <summary>
        /// Gives the grids a control whose data source names the Employees table, from which they
        /// load the fields they list.
        /// </summary>
        private static XDropDownList EmployeesList()
        {
            XDropDownList list = new XDropDownList();
            XDataSource ds = new XDataSource();
            ds.DataSource = "Default";
            ds.TableName = "Employees";
            list.XDataSource = ds;
            return list;
        }

        [Fact]
        public void FilterWithOperatorRoundTrips()
        {
            FilterGrid grid = new FilterGrid();
            // First use of StandInServer.Identity starts the server process, so the grid can fetch
            // the table's fields from its WebsiteRootUrl.
            grid.Init(StandInServer.Identity);
            grid.SetFilterString(EmployeesList(), "ID->10|>=&Name->abc");

            // The ID term fills row 0: its value and operator, split apart at '|', go to columns 3
            // and 2 of the grid.
            Assert.Equal(2, grid.RowCount);
            Assert.Equal(">=", grid[2, 0].Value);
            Assert.Equal("10", grid[3, 0].Value);
            Assert.Equal("ID->10|>=&Name->abc", grid.FilterString);
            // TableFromFilterString keeps value and operator joined, as the saved string has them.
            Assert.Equal("10|>=", grid.TableFromFilterString(grid.FilterString).Columns[0].FilterValue);
        }

        [Fact]
        public void DataMapRoundTrips()
        {
            MapGrid grid = new MapGrid();
            grid.Init(StandInServer.Identity);
            grid.SetMapString(EmployeesList(), "Name->Staff.Name");

            // Two rows although only one mapping is given: the rows follow the table's fields, and
            // Name's target lands in row 1, column 2.
            Assert.Equal(2, grid.RowCount);
            Assert.Equal("Staff.Name", grid[2, 1].Value);
            Assert.Equal("Name->Staff.Name", grid.MapString);
        }
    }
}
