// Part of the stand-in for the Syrovia backend: backend.md section G (rating a delivered order: restaurant/food
// stars, delivery stars, thumbs on items, feedback). The restaurant stars count in the restaurant's rating.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Syrovia.Backend
{
    internal static class Ratings
    {
        public static void Map(WebApplication app, Store store)
        {
            // G1: "Hide" once the food is rated, or while the order is not delivered.
            Api.Get(app, store, "/items/getratavail", q =>
            {
                var o = store.FindOrder(q["ordno"]);
                return Api.Result(o == null || o.Status != "Delivered" || o.RestRating != null ? "Hide" : "Show");
            });

            // G2: restaurant/food stars.
            Api.Get(app, store, "/items/updordrat", q => Rate(store, q, o => o.RestRating = Stars(q)));

            // G3: delivery stars (the name notwithstanding, nothing is deleted).
            Api.Get(app, store, "/items/delord", q => Rate(store, q, o => o.DeliveryRating = Stars(q)));

            // G4: thumbs up (5) or down (1) on one item of the order.
            Api.Get(app, store, "/items/delitem", q => Rate(store, q, o =>
            {
                var line = o.Lines.FirstOrDefault(l => l.Code == q["itemcode"].Trim());
                if (line != null)
                {
                    line.Rating = Stars(q);
                }
            }));

            // G5: free-text feedback.
            Api.Get(app, store, "/items/updfeed", q => Rate(store, q, o => o.Feedback = q["comm"]));
        }

        private static object Rate(Store store, Query q, Action<Order> change)
        {
            var o = store.FindOrder(q["ordno"]);
            if (o == null || o.Status != "Delivered")
            {
                return Api.Rows(new { Success = "0" });
            }
            change(o);
            return Api.Success();
        }

        private static int Stars(Query q)
        {
            return Math.Clamp(q.Int("rat", 5), 1, 5);
        }
    }
}
