// Part of the stand-in for the Syrovia backend: backend.md D6, D7 and section H (search by restaurant name or
// keyword, by dish or sub-category; the dish results across the restaurants serving a position; recent searches,
// kept per device and user, newest first).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Syrovia.Backend
{
    internal static class Search
    {
        public static void Map(WebApplication app, Store store)
        {
            // D6: the open restaurants serving the position that have matching items.
            Api.Get(app, store, "/items/getrestsearch", q =>
            {
                var (lat, lon) = (q.Coordinate("lat"), q.Coordinate("longt"));
                var text = q["searchval"];
                return store.Near(lat, lon, q["mcategory"])
                    .Where(r => r.Open && r.Items.Any(i => Matches(i, text)))
                    .Select(r => new
                    {
                        regid = (long?)r.Id,
                        entityname = r.Name,
                        rating = store.RatingText(r),
                        dispdistn = Store.KmText(Store.DistanceKm(r, lat, lon)),
                        offer = store.DiscountText(r)
                    }).ToList();
            });

            // D7: the matching items of those restaurants, with the user's cart state. Here IsVisiblelist true means
            // "show Add", IsVisiblebt true "show the quantity", IsVisibleDisc true "show the saving".
            Api.Get(app, store, "/items/getitemlsitsearch", q =>
            {
                var (lat, lon) = (q.Coordinate("lat"), q.Coordinate("longt"));
                var text = q["searchval"];
                var cart = store.CartOf(store.FindUser(q["uname"]));
                return store.Near(lat, lon, "")
                    .Where(r => r.Open)
                    .SelectMany(r => r.Items.Where(i => Matches(i, text)).Select(i =>
                    {
                        var line = cart.FirstOrDefault(l => l.RegId == r.Id && l.ItemCode == i.Code);
                        return new
                        {
                            id = i.Id,
                            cartid = line?.Id,
                            regid = (long?)r.Id,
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
                            IsVisibleDisc = i.Discount > 0,
                            entityname = r.Name,
                            rating = store.RatingText(r),
                            dispdistn = Store.KmText(Store.DistanceKm(r, lat, lon)),
                            offer = store.DiscountText(r)
                        };
                    })).ToList();
            });

            // H1, H2: suggestions for the typed text (uname), within a main category (H2: all of them).
            Api.Get(app, store, "/items/getsearchlist", q => Suggestions(store, q["uname"], q["mcategory"]));
            Api.Get(app, store, "/items/getsearchlistall", q => Suggestions(store, q["uname"], ""));

            // H3: records a search of this device and user; the same text and restaurant again moves it to the top.
            Api.Get(app, store, "/items/recentsearchupd", q =>
            {
                var text = q["recentsearch"].Trim();
                if (text == "")
                {
                    return Api.Result("0");
                }
                var userId = store.FindUser(q["uname"])?.Id;
                var cookid = q["cookid"];
                var regid = q.Long("regid");
                var mainCategory = q["mcategory"].Trim();
                if (mainCategory == "" && regid != null)
                {
                    mainCategory = store.FindRestaurant(regid.Value)?.MainCategory ?? "";
                }
                store.RecentSearches.RemoveAll(s => s.CookId == cookid && s.UserId == userId && s.RegId == regid && string.Equals(s.Text, text, StringComparison.OrdinalIgnoreCase));
                store.RecentSearches.Add(new RecentSearch { Id = store.NextId(), CookId = cookid, UserId = userId, RegId = regid, SearchType = q["searchtype"].Trim(), Text = text, MainCategory = mainCategory });
                return Api.Result("1");
            });

            // H4: the last four searches of this device and user (searches of no known main category show everywhere).
            Api.Get(app, store, "/items/getrecentsearch", q =>
            {
                var userId = store.FindUser(q["uname"])?.Id;
                var cookid = q["cookid"];
                return store.RecentSearches
                    .Where(s => s.CookId == cookid && s.UserId == userId && (s.MainCategory == "" || Store.SameCategory(s.MainCategory, q["mcategory"])))
                    .Reverse()
                    .Take(4)
                    .Select(s => new { id = s.Id, recentsearch = s.Text, searchtype = s.SearchType, regid = s.RegId })
                    .ToList();
            });
        }

        // An item matches a search by its name, its sub-category (cuisine) or its menu category.
        private static bool Matches(Item item, string text)
        {
            return text.Trim() != "" && (Store.Contains(item.Name, text) || Store.Contains(item.SubCategory, text) || Store.Contains(item.Category, text));
        }

        // Restaurants by name or keyword ("in Restaurant", refid = the restaurant), then dishes ("in Dish", one row
        // per dish name).
        private static List<object> Suggestions(Store store, string text, string mainCategory)
        {
            var rows = new List<object>();
            if (text.Trim() == "")
            {
                return rows;
            }
            var restaurants = store.Restaurants.Where(r => Store.SameCategory(r.MainCategory, mainCategory)).ToList();
            foreach (var r in restaurants.Where(r => Store.Contains(r.Name, text) || Store.Contains(r.Keyword, text)))
            {
                rows.Add(new { id = (long)rows.Count + 1, refid = (long?)r.Id, uname = r.Name, imgpath = r.Image, searchtype = "in Restaurant", mcategory = r.MainCategory });
            }
            foreach (var dish in restaurants.SelectMany(r => r.Items.Select(i => (r, i))).Where(x => Matches(x.i, text)).GroupBy(x => x.i.Name))
            {
                var (r, i) = dish.First();
                rows.Add(new { id = (long)rows.Count + 1, refid = (long?)null, uname = i.Name, imgpath = i.Image, searchtype = "in Dish", mcategory = r.MainCategory });
            }
            return rows;
        }
    }
}
