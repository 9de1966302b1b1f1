// Part of the stand-in for the Syrovia backend: backend.md section C (sub-categories, restaurants near a position,
// open/closed, restaurant details, offers). A restaurant serves a position within Store.ServeRadiusKm of it.
// Not written: getrestlistcl and updrestdis (no live caller).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Syrovia.Backend
{
    internal static class Restaurants
    {
        public static void Map(WebApplication app, Store store)
        {
            // C1: the sub-categories of a main category, two per row.
            Api.Get(app, store, "/items/getsubcategorylist", q => Pairs(SubCategoriesOf(store, q["mcategory"])));
            // C2: the same, but SearchAll's meat list (its MeatTemplate reads cat1) shows one a row.
            Api.Get(app, store, "/items/getsubcategorylistall", q => !string.Equals(q["mcategory"], "meat", StringComparison.OrdinalIgnoreCase)
                ? Pairs(SubCategoriesOf(store, q["mcategory"]))
                : SubCategoriesOf(store, q["mcategory"]).Select(s => (object)new { cat1 = s.Name, img1 = s.Image, sta1 = "", regid1 = "" }).ToList());

            // C3: three per row; category is a main category, anything else lists them all.
            Api.Get(app, store, "/items/getsubcategory", q =>
            {
                var category = q["category"];
                var list = store.SubCategories.Any(s => Store.SameCategory(s.MainCategory, category)) ? SubCategoriesOf(store, category) : store.SubCategories;
                var rows = new List<object>();
                for (var i = 0; i < list.Count; i += 3)
                {
                    SubCategory Cell(int k) => i + k < list.Count ? list[i + k] : new SubCategory { Name = "", Image = "" };
                    rows.Add(new { cat1 = Cell(0).Name, img1 = Cell(0).Image, sta1 = "", cat2 = Cell(1).Name, img2 = Cell(1).Image, sta2 = "", cat3 = Cell(2).Name, img3 = Cell(2).Image, sta3 = "" });
                }
                return rows;
            });

            // C4: the restaurants of the main category serving the position, open or closed, nearest first.
            Api.Get(app, store, "/items/getrestlist", q =>
            {
                var (lat, lon) = (q.Coordinate("lat"), q.Coordinate("tlong"));
                return store.Near(lat, lon, q["mcategory"]).Select(r => Row(store, r, lat, lon)).ToList();
            });

            // C5: "Y" when at least one restaurant of the main category serves the position.
            Api.Get(app, store, "/items/getrestlistclosed", q =>
                Api.Result(store.Near(q.Coordinate("lat"), q.Coordinate("tlong"), q["mcategory"]).Count > 0 ? "Y" : "N"));

            // C7: the header of the restaurant list.
            Api.Get(app, store, "/items/getrestcnt", q =>
            {
                var count = store.Near(q.Coordinate("lat"), q.Coordinate("tlong"), q["mcategory"]).Count;
                var what = string.Equals(q["mcategory"].Trim(), "General Store", StringComparison.OrdinalIgnoreCase) ? "SHOPS" : "RESTAURANTS";
                return Api.Result(count + " " + what + " AROUND YOU");
            });

            // C8: restaurants serving the position that sell items of the sub-category.
            Api.Get(app, store, "/items/getrestlistcat", q =>
            {
                var (lat, lon) = (q.Coordinate("lat"), q.Coordinate("tlong"));
                var cat = q["cat"].Trim();
                return store.Near(lat, lon, q["mcategory"])
                    .Where(r => r.Items.Any(i => string.Equals(i.SubCategory, cat, StringComparison.OrdinalIgnoreCase)))
                    .Select(r => Row(store, r, lat, lon)).ToList();
            });

            // C9: restaurants serving the position that take part in an offer.
            Api.Get(app, store, "/items/getrestlistoff", q =>
            {
                var (lat, lon) = (q.Coordinate("lat"), q.Coordinate("tlong"));
                var members = store.Offers.SelectMany(o => Members(store, o)).ToHashSet();
                return store.Near(lat, lon, q["mcategory"]).Where(members.Contains).Select(r => Row(store, r, lat, lon)).ToList();
            });

            // C10: one row always; an unknown restaurant takes no orders.
            Api.Get(app, store, "/items/restopen", q => Api.Result(store.FindRestaurant(q["regid"])?.Open == true ? "Open" : "Closed"));

            // C11: read with [0]; an unknown id (the app sends "0" from category flows) gets an empty row.
            Api.Get(app, store, "/items/getreginfouser", q =>
            {
                var r = store.FindRestaurant(q["regid"]);
                if (r == null)
                {
                    return Api.Rows(new { id = 0L, entityname = "", subloc = "", keyword = "", latlong = "", dist = "", rating = (double?)null, delchgs = "", nextbookdate = "" });
                }
                var km = Store.DistanceKm(r, q.Coordinate("lat"), q.Coordinate("longt"));
                return Api.Rows(new
                {
                    id = r.Id,
                    entityname = r.Name,
                    entityaddresss = r.Address,
                    entitystte = r.State,
                    entitycity = r.City,
                    entitypincode = r.Pincode,
                    latlong = Store.LatLongText(r.Lat, r.Long),
                    shortname = r.Name,
                    subloc = r.Area,
                    cashondel = "Y",
                    gst = Store.Invariant(r.Gst),
                    img1 = r.Image,
                    keyword = r.Keyword,
                    pureveg = r.PureVeg ? "Y" : "N",
                    dist = km == null ? "" : "Distance - " + Store.KmText(km),
                    rating = store.Rating(r),
                    delchgs = Store.DeliveryChargeText(km),
                    nextbookdate = store.NextBookDate(r)
                });
            });

            // C13: banners of the restaurants' offers near the position (a tap opens the banner's restaurant: the app
            // cannot tell a scheme banner, its regid being a long?).
            Api.Get(app, store, "/items/getofferdisnew", q =>
                OffersNear(store, q).Where(o => o.RegId != null && !string.IsNullOrEmpty(o.Banner)).Select(o => new { id = o.Id, regid = o.RegId, img1 = o.Banner }).ToList());

            // C14: every offer that has a taking part restaurant.
            Api.Get(app, store, "/items/getofferdisall", q => store.Offers.Where(o => Members(store, o).Count > 0).Select(o => OfferRow(store, o)).ToList());

            // C15: the offers near the position.
            Api.Get(app, store, "/items/getofferdis", q => OffersNear(store, q).Select(o => OfferRow(store, o)).ToList());

            // C16: the offers a restaurant takes part in.
            Api.Get(app, store, "/items/getofferdisrest", q =>
            {
                var r = store.FindRestaurant(q["regid"]);
                return store.Offers.Where(o => Members(store, o).Contains(r)).Select(o => OfferRow(store, o)).ToList();
            });
        }

        // A restaurant card (Getrestlistuser): cat1 is the name, regid1 the id, sta1/opensta/img1vis/img2vis the status.
        private static object Row(Store store, Restaurant r, double? lat, double? lon)
        {
            return new
            {
                id = r.Id,
                img1 = r.Image,
                cat1 = r.Name,
                regid1 = r.Id.ToString(),
                sta1 = r.Open ? "Open" : "Closed",
                opensta = r.Open ? "" : "Closed",
                dist = Store.KmText(Store.DistanceKm(r, lat, lon)),
                keyword = r.Keyword,
                img1vis = r.Open,
                img2vis = !r.Open,
                discoff = store.DiscountText(r),
                deldisc = Store.DeliveryDiscountText(r),
                entcolor = ""
            };
        }

        private static List<SubCategory> SubCategoriesOf(Store store, string mainCategory)
        {
            return store.SubCategories.Where(s => Store.SameCategory(s.MainCategory, mainCategory)).ToList();
        }

        private static List<object> Pairs(List<SubCategory> list)
        {
            var rows = new List<object>();
            for (var i = 0; i < list.Count; i += 2)
            {
                var second = i + 1 < list.Count ? list[i + 1] : new SubCategory { Name = "", Image = "" };
                rows.Add(new { cat1 = list[i].Name, img1 = list[i].Image, sta1 = "", regid1 = "", cat2 = second.Name, img2 = second.Image, sta2 = "", regid2 = "" });
            }
            return rows;
        }

        // The restaurants taking part in an offer: its restaurant ("Rest"), or for a "Scheme" (delivery savings)
        // every restaurant of its main category that gives a delivery discount.
        public static List<Restaurant> Members(Store store, Offer offer)
        {
            if (offer.OffType == "Rest")
            {
                return store.Restaurants.Where(r => r.Id == offer.RegId).ToList();
            }
            return store.Restaurants.Where(r => Store.SameCategory(r.MainCategory, offer.MainCategory) && r.DeliveryOff > 0).ToList();
        }

        private static IEnumerable<Offer> OffersNear(Store store, Query q)
        {
            var (lat, lon) = (q.Coordinate("lat"), q.Coordinate("tlong"));
            return store.Offers.Where(o => Store.SameCategory(o.MainCategory, q["mcategory"]) && Members(store, o).Any(r => Store.Serves(r, lat, lon)));
        }

        private static object OfferRow(Store store, Offer o)
        {
            var members = Members(store, o);
            var discper = o.OffType == "Rest"
                ? store.DiscountText(members[0])
                : "Up to " + Store.Money(members.Max(r => r.DeliveryOff)) + " OFF on delivery";
            return new
            {
                id = o.Id,
                regid = o.RegId,
                discper,
                tfrom = o.Tfrom,
                subloc = string.Join(", ", members.Select(r => r.Area).Distinct()),
                colocode = o.Colour,
                offtype = o.OffType,
                maincategory = o.MainCategory
            };
        }
    }
}
