// Part of the stand-in for the Syrovia backend: backend.md section D1-D5 (a restaurant's menu categories and items,
// each item with the asking user's cart state).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Syrovia.Backend
{
    internal static class Menu
    {
        public static void Map(WebApplication app, Store store)
        {
            // D1: the menu categories as chips, "ALL" first (the only way back to the whole menu).
            Api.Get(app, store, "/items/getcustcat", q =>
            {
                var items = store.FindRestaurant(q["regid"])?.Items ?? new List<Item>();
                var rows = new List<object> { new { id = 0L, img1 = "", cat1 = "ALL" } };
                rows.AddRange(items.GroupBy(i => i.Category).Select((g, n) => new { id = (long)n + 1, img1 = g.First().Image, cat1 = g.Key }));
                return rows;
            });

            // D2: the items of a menu category ("ALL": every item).
            Api.Get(app, store, "/items/getitemcat", q =>
            {
                var cat = q["cat"].Trim();
                var items = store.FindRestaurant(q["regid"])?.Items ?? new List<Item>();
                return Rows(store, items.Where(i => cat == "" || cat.Equals("ALL", StringComparison.OrdinalIgnoreCase) || string.Equals(i.Category, cat, StringComparison.OrdinalIgnoreCase)), q["uname"]);
            });

            // D3: every item of the restaurant; all callers send the restaurant id in subcat (filttype is not needed).
            Api.Get(app, store, "/items/getitemlsit", q => Rows(store, store.FindRestaurant(q["subcat"])?.Items ?? new List<Item>(), q["uname"]));

            // D4: items of the restaurant whose name or description holds the text.
            Api.Get(app, store, "/items/getitemsearch", q =>
            {
                var text = q["cat"];
                var items = store.FindRestaurant(q["regid"])?.Items ?? new List<Item>();
                return Rows(store, items.Where(i => Store.Contains(i.Name, text) || Store.Contains(i.Description, text)), q["uname"]);
            });

            // D5: the customisation options of an item (its child items); none means +/- may change the quantity.
            Api.Get(app, store, "/items/getcustomized", q =>
            {
                var parent = q["parentitem"].Trim();
                var items = store.FindRestaurant(q["regid"])?.Items ?? new List<Item>();
                return items.Where(i => parent != "" && i.Parent == parent).Select(i => new { id = i.Id, itemcode = i.Code, itemcodeName = i.Name, img1 = i.Image, itemvalue = (double)i.SellingPrice }).ToList();
            });
        }

        // Item rows (Getitemlistid). In the cart: IsVisiblebt true (the Add button hides), quantity and cartid set;
        // IsVisibleDisc true hides the saving line, so it is true when there is no discount.
        private static List<object> Rows(Store store, IEnumerable<Item> items, string uname)
        {
            var cart = store.CartOf(store.FindUser(uname));
            return items.Select(i =>
            {
                var line = cart.FirstOrDefault(l => l.RegId == i.RegId && l.ItemCode == i.Code);
                return (object)new
                {
                    id = i.Id,
                    cartid = line?.Id,
                    regid = (long?)i.RegId,
                    itemcode = i.Code,
                    itemcodeName = i.Name,
                    itemdescription = i.Description ?? "",
                    Category = i.Category,
                    SubCategory = i.SubCategory,
                    ItemType = i.Type,
                    uom = i.Uom,
                    img1 = i.Image,
                    uomvalue = (int?)i.UomValue,
                    itemvalue = (double?)i.Price,
                    itemstatus = (int?)1,
                    itemdisplay = (int?)1,
                    quantity = (double?)(line?.Quantity ?? 0),
                    IsVisiblebt = line != null,
                    IsVisiblelist = line == null,
                    IsVisibleImg = true,
                    itemdisprice = (long?)i.SellingPrice,
                    discount = (decimal?)i.Discount,
                    IsVisibleDisc = i.Discount == 0,
                    nextbookdate = store.NextBookDate(store.FindRestaurant(i.RegId))
                };
            }).ToList();
        }
    }
}
