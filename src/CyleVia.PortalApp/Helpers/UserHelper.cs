/*
 * Converts an XML string into a collection of view models by asking XmlHelper for a table of six
 * string columns under Root and mapping each row in order. Id and Qty are required and go through
 * int.Parse, so empty or non-numeric text there throws and no list is returned. The two optional
 * quantities default to 0 when their cell is empty. A new collection is built on every call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using CyleVia.Portal.Common;
using CyleVia.PortalApp.ViewModels.Users;

namespace CyleVia.PortalApp.Helpers
{
        public class UserHelper
        {
                public static ObservableCollection<MinQtyOfProductionVm> GetUserSettingMinQtyOfProduction(string xmlContent)
                {
                        ObservableCollection<MinQtyOfProductionVm> minQtyOfProductionList = new ObservableCollection<MinQtyOfProductionVm>();
                        XmlHelper xmlHelper = new XmlHelper(xmlContent);
                        IList<DataColumn> columnList = new List<DataColumn>();
                        columnList.Add(new DataColumn("Id", typeof(string)));
                        columnList.Add(new DataColumn("Abbr", typeof(string)));
                        columnList.Add(new DataColumn("Name", typeof(string)));
                        columnList.Add(new DataColumn("Qty", typeof(string)));
                        columnList.Add(new DataColumn("Qty2ForDPI", typeof(string)));
                        columnList.Add(new DataColumn("QtyPacked", typeof(string)));

                        // All six columns are declared as string, so every numeric field arrives
                        // as text and is converted below.
                        var dtNode = xmlHelper.GetDataTable("Root", columnList);

                        foreach (DataRow itemNode in dtNode.Rows)
                        {
                                MinQtyOfProductionVm minQtyOfProduction = new MinQtyOfProductionVm()
                                {
                                        ServiceTypeId = int.Parse(itemNode["Id"].ToString()),
                                        ServiceTypeAbbr = itemNode["Abbr"].ToString(),
                                        ServiceTypeName = itemNode["Name"].ToString(),
                                        MinQty = int.Parse(itemNode["Qty"].ToString()),
                                };
                                // A DBNull cell has an empty ToString and maps to 0 as well.
                                // Non-empty text that is not an integer still makes int.Parse
                                // throw.
                                if (itemNode["Qty2ForDPI"] == null || itemNode["Qty2ForDPI"].ToString() == "") minQtyOfProduction.MinQty2ForDPI = 0;
                                else minQtyOfProduction.MinQty2ForDPI = int.Parse(itemNode["Qty2ForDPI"].ToString());

                                if (itemNode["QtyPacked"] == null || itemNode["QtyPacked"].ToString() == "") minQtyOfProduction.MinQtyPacked = 0;
                                else minQtyOfProduction.MinQtyPacked = int.Parse(itemNode["QtyPacked"].ToString());

                                minQtyOfProductionList.Add(minQtyOfProduction);
                        }


                        return minQtyOfProductionList;
                }
        }
}
