/*
 * Holds the data shapes the app works with, most of them matching JSON payloads. The first group
 * mirrors a directions response as a tree, GoogleDirection to Route to Leg to Step, with
 * JsonProperty attributes binding snake_case keys to PascalCase properties. GooglePlace instead
 * parses a JObject by hand, and the autocomplete classes bind a list of predictions. The remaining
 * classes are flat records for items, carts, orders, addresses, offers, registrations and a
 * payment order request and response, with no attributes, so they bind by property name.
 * userpincode holds one static value shared across the app, and GooglePlace's constructor is the
 * only behaviour in any of these types.
 */
using System;
using Xamarin.Forms.GoogleMaps;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Syrovia.Models
{
    /// <summary>
    /// One entry per geocoded request point; a property here can be renamed freely, but each
    /// attribute string must stay equal to its JSON key or that value silently stays null.
    /// </summary>
    public class GeocodedWaypoint
    {
        [JsonProperty("geocoder_status")]
        public string GeocoderStatus { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("types")]
        public IList<string> Types { get; set; }
    }

    /// <summary>
    /// Northeast and Southwest carry identical lat/lng pairs as separate types, so one cannot be
    /// assigned to the other without copying the two fields.
    /// </summary>
    public class Northeast
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    public class Southwest
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    /// <summary>
    /// Box enclosing a route, given by two opposite corners; either corner stays null when its key
    /// is absent from the JSON.
    /// </summary>
    public class Bounds
    {
        [JsonProperty("northeast")]
        public Northeast Northeast { get; set; }

        [JsonProperty("southwest")]
        public Southwest Southwest { get; set; }
    }

    /// <summary>
    /// Pairs a free display string with an int Value; any arithmetic such as summing distances over
    /// steps has to use Value, since Text is not parsed here.
    /// </summary>
    public class DistanceOp
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }
    }

    /// <summary>
    /// Same text-plus-int shape as DistanceOp but a separate type, so a Duration cannot be stored
    /// where a DistanceOp is expected.
    /// </summary>
    public class Duration
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }
    }

    /// <summary>
    /// EndLocation and StartLocation repeat the lat/lng shape of the Bounds corners as distinct
    /// types, so points must be copied field by field to move between them.
    /// </summary>
    public class EndLocation
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    public class StartLocation
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    /// <summary>
    /// Points holds the encoded polyline string exactly as received; nothing in this file decodes
    /// it into coordinates.
    /// </summary>
    public class Polyline
    {
        [JsonProperty("points")]
        public string Points { get; set; }
    }

    /// <summary>
    /// One segment of a leg; keys missing from a step, such as maneuver, leave the matching
    /// property null, because Json.NET leaves unmatched properties at their defaults.
    /// </summary>
    public class Step
    {
        [JsonProperty("distance")]
        public DistanceOp Distance { get; set; }

        [JsonProperty("duration")]
        public Duration Duration { get; set; }

        [JsonProperty("end_location")]
        public EndLocation EndLocation { get; set; }

        /// <summary>
        /// Kept as markup text; no tags are stripped here.
        /// </summary>
        [JsonProperty("html_instructions")]
        public string HtmlInstructions { get; set; }

        [JsonProperty("polyline")]
        public Polyline Polyline { get; set; }

        [JsonProperty("start_location")]
        public StartLocation StartLocation { get; set; }

        [JsonProperty("travel_mode")]
        public string TravelMode { get; set; }

        [JsonProperty("maneuver")]
        public string Maneuver { get; set; }
    }

    /// <summary>
    /// Steps keep the order of the JSON array; TrafficSpeedEntry and ViaWaypoint are object lists,
    /// so their elements come back as untyped JSON values rather than model classes.
    /// </summary>
    public class Leg
    {
        [JsonProperty("distance")]
        public DistanceOp Distance { get; set; }

        [JsonProperty("duration")]
        public Duration Duration { get; set; }

        [JsonProperty("end_address")]
        public string EndAddress { get; set; }

        [JsonProperty("end_location")]
        public EndLocation EndLocation { get; set; }

        [JsonProperty("start_address")]
        public string StartAddress { get; set; }

        [JsonProperty("start_location")]
        public StartLocation StartLocation { get; set; }

        [JsonProperty("steps")]
        public IList<Step> Steps { get; set; }

        [JsonProperty("traffic_speed_entry")]
        public IList<object> TrafficSpeedEntry { get; set; }

        [JsonProperty("via_waypoint")]
        public IList<object> ViaWaypoint { get; set; }
    }

    public class OverviewPolyline
    {
        [JsonProperty("points")]
        public string Points { get; set; }
    }

    /// <summary>
    /// OverviewPolyline covers the whole route while each Step carries its own Polyline, so drawing
    /// either one needs only its own Points string.
    /// </summary>
    public class Route
    {
        [JsonProperty("bounds")]
        public Bounds Bounds { get; set; }

        [JsonProperty("copyrights")]
        public string Copyrights { get; set; }

        [JsonProperty("legs")]
        public IList<Leg> Legs { get; set; }

        [JsonProperty("overview_polyline")]
        public OverviewPolyline OverviewPolyline { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("warnings")]
        public IList<object> Warnings { get; set; }

        [JsonProperty("waypoint_order")]
        public IList<object> WaypointOrder { get; set; }
    }

    /// <summary>
    /// Root of the response; Status is a plain string, so callers compare it themselves before
    /// reading Routes, which can be null or empty.
    /// </summary>
    public class GoogleDirection
    {
        [JsonProperty("geocoded_waypoints")]
        public IList<GeocodedWaypoint> GeocodedWaypoints { get; set; }

        [JsonProperty("routes")]
        public IList<Route> Routes { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// Built by hand from a parsed JObject instead of by attribute binding.
    /// </summary>
    public class GooglePlace
    {
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Raw { get; set; }

        /// <summary>
        /// Reads result.name and result.geometry.location.lat/lng. A missing result, geometry or
        /// location makes the indexer return null and the next index throws; a missing lat or lng
        /// fails the double cast; a missing name just gives a null Name. Example:
        /// {"result":{"name":"A","geometry":{"location":{"lat":12.5,"lng":77.1}}}} yields Name "A",
        /// Latitude 12.5, Longitude 77.1, and Raw holds the whole object as indented text.
        /// </summary>
        public GooglePlace(JObject jsonObject)
        {
            this.Name = (string)jsonObject["result"]["name"];
            this.Latitude = (double)jsonObject["result"]["geometry"]["location"]["lat"];
            this.Longitude = (double)jsonObject["result"]["geometry"]["location"]["lng"];
            this.Raw = jsonObject.ToString();
        }
    }
    /// <summary>
    /// Binds one autocomplete prediction; StructuredFormatting is a nested object that stays null
    /// when its key is absent.
    /// </summary>
    public class GooglePlaceAutoCompletePrediction
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("structured_formatting")]
        public StructuredFormatting StructuredFormatting { get; set; }
    }

    public class StructuredFormatting
    {
        [JsonProperty("main_text")]
        public string MainText { get; set; }

        [JsonProperty("secondary_text")]
        public string SecondaryText { get; set; }
    }

    /// <summary>
    /// The property name AutoCompletePlaces differs from its JSON key, so the attribute on it is
    /// what makes the predictions bind at all.
    /// </summary>
    public class GooglePlaceAutoCompleteResult
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("predictions")]
        public List<GooglePlaceAutoCompletePrediction> AutoCompletePlaces { get; set; }
    }
    
    /// <summary>
    /// Carries no JsonProperty attributes; any binding of it goes by property name.
    /// </summary>
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// The static property is a single value for the whole process, not per instance, and it stays
    /// null until something assigns it.
    /// </summary>
    public class userpincode
    {
        public static string pincode { get; set; }
    }

    class Model
    {
    }


    /// <summary>
    /// Unattributed classes from here on bind by property name; Json.NET matches names
    /// case-insensitively, so RESULT also reads a key spelled result.
    /// </summary>
    public class Valresult
    {
        public string RESULT { get; set; }
    }
    public class Getcategory
    {
        public string uname { get; set; }
        public string imgpath { get; set; }
    }
    /// <summary>
    /// Lays several entries side by side in numbered fields rather than a list; dist is text, so
    /// ordering by it is lexical, e.g. "10" sorts before "9".
    /// </summary>
    public class Getcatlist
    {
        public string img1 { get; set; }
        public string img2 { get; set; }
        public string img3 { get; set; }
        public string regid1 { get; set; }
        public string sta1 { get; set; }
        public string sta2 { get; set; }
        public string sta3 { get; set; }
        public string cat1 { get; set; }
        public string cat2 { get; set; }
        public string cat3 { get; set; }
        public string regid2 { get; set; }
        public string opensta { get; set; }
        public string dist { get; set; }
        public string keyword { get; set; }
    }
    /// <summary>
    /// The img1vis and img2vis flags are plain bools, so they default to false whenever the source
    /// leaves them out.
    /// </summary>
    public class Getrestlistuser
    {
        public long id { get; set; }
        public string img1 { get; set; }
        public string cat1 { get; set; }
        public string regid1 { get; set; }
        public string sta1 { get; set; }
        public string opensta { get; set; }
        public string dist { get; set; }
        public string keyword { get; set; }
        public bool img1vis { get; set; }
        public bool img2vis { get; set; }
        public string discoff { get; set; }
        public string deldisc { get; set; }
        public string entcolor { get; set; }
    }
    /// <summary>
    /// Nullable numbers such as itemvalue and quantity stay null when the source omits them, unlike
    /// the three IsVisible bools, which fall back to false.
    /// </summary>
    public class Getitemlist
    {
        public long id { get; set; }
        public long? regid { get; set; }
        public string itemcode { get; set; }
        public string itemcodeName { get; set; }
        public string itemdescription { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string ItemType { get; set; }
        public string uom { get; set; }
        public string img1 { get; set; }
        public int? uomvalue { get; set; }
        public double? itemvalue { get; set; }
        public int? itemstatus { get; set; }
        public int? itemdisplay { get; set; }
        public double? quantity { get; set; }
        public bool IsVisiblebt { get; set; }
        public bool IsVisiblelist { get; set; }
        public bool IsVisibleImg { get; set; }
    }
    /// <summary>
    /// Repeats the Getitemlist fields by copy, not inheritance, and adds cartid, itemdisprice,
    /// discount, IsVisibleDisc and nextbookdate; a Getitemlist cannot be passed where this type is
    /// expected.
    /// </summary>
    public class Getitemlistid
    {
        public long id { get; set; }
        public long? cartid { get; set; }
        public long? regid { get; set; }
        public string itemcode { get; set; }
        public string itemcodeName { get; set; }
        public string itemdescription { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string ItemType { get; set; }
        public string uom { get; set; }
        public string img1 { get; set; }
        public int? uomvalue { get; set; }
        public double? itemvalue { get; set; }
        public int? itemstatus { get; set; }
        public int? itemdisplay { get; set; }
        public double? quantity { get; set; }
        public bool IsVisiblebt { get; set; }
        public bool IsVisiblelist { get; set; }
        public bool IsVisibleImg { get; set; }
        /// <summary>
        /// discount is decimal while itemvalue is double, and C# will not mix the two in arithmetic
        /// without an explicit cast.
        /// </summary>
        public long? itemdisprice { get; set; }
        public decimal? discount { get; set; }
        public bool IsVisibleDisc { get; set; }
        /// <summary>
        /// Held as text, so no date parsing or validation happens here.
        /// </summary>
        public string nextbookdate { get; set; }
    }
    /// <summary>
    /// itemrate, itemvalue and quantity are independent nullable doubles; nothing here computes one
    /// from the others.
    /// </summary>
    public class Getcartdet
    {
        public long id { get; set; }
        public long? custid { get; set; }
        public string itemcode { get; set; }
        public string itemanames { get; set; }
        public string img1 { get; set; }
        public double? quantity { get; set; }
        public double? itemrate { get; set; }
        public double? itemvalue { get; set; }
        public string customizeditemname { get; set; }
    }
    /// <summary>
    /// Success is text, not bool, so callers must compare its string content.
    /// </summary>
    public class InsertExec
    {
        public string Success { get; set; }
    }
    /// <summary>
    /// refid is nullable while id is not, so a null refid from the source is kept as null rather
    /// than zero.
    /// </summary>
    public class Getsearchlist
    {
        public long id { get; set; }
        public long? refid { get; set; }
        public string uname { get; set; }
        public string imgpath { get; set; }
        public string searchtype { get; set; }
        public string mcategory { get; set; }
    }
    /// <summary>
    /// Every field is a string, including noofitems and amount, so they must be parsed before
    /// arithmetic; Getordcartsumdet carries the same counts as int? and double?.
    /// </summary>
    public class Getordcartsum
    {
        public string noofitems { get; set; }
        public string amount { get; set; }
        public string regid { get; set; }
        public string resturent { get; set; }
    }
    public class Getcustomized
    {
        public long id { get; set; }
        public string itemcode { get; set; }
        public string itemcodeName { get; set; }
        public string img1 { get; set; }
        public int? isselected { get; set; }
        public double? itemvalue { get; set; }
    }
    public class Getcustad
    {
        public long id { get; set; }
        public string itemcode { get; set; }
        public string customizeditemname { get; set; }
        public double? quantity { get; set; }
        public string img1 { get; set; }
        public double? itemvalue { get; set; }
    }
    /// <summary>
    /// Numeric nullable form of the cart summary; each charge stays null when absent, so totals
    /// built from these need a null check or a default.
    /// </summary>
    public class Getordcartsumdet
    {
        public string regid { get; set; }
        public string resturent { get; set; }
        public string paymenttype { get; set; }
        public int? noofitems { get; set; }
        public double? amount { get; set; }
        public double? totaldiscount { get; set; }
        public double? totamount { get; set; }
        public double? delcchgs { get; set; }
        public double? gstpack { get; set; }
        public double? deldiscount { get; set; }
    }
    /// <summary>
    /// latlong keeps both coordinates in one string that callers split themselves, unlike
    /// Addressuser, which stores latitude and longitude separately.
    /// </summary>
    public class Getuseradd
    {
        public long id { get; set; }
        public string addtype { get; set; }
        public string useraddress { get; set; }
        public string latlong { get; set; }
        public string userphone { get; set; }
        public string addname { get; set; }
        public string img1 { get; set; }
    }
    /// <summary>
    /// delratevis is a bool display flag, while foodrate and delrate are strings, so no rating
    /// arithmetic is possible without parsing.
    /// </summary>
    public class Getorderinfo
    {
        public long ordernumber { get; set; }
        public DateTime? orderdate { get; set; }
        public string delvertoadd { get; set; }
        public string entityname { get; set; }
        public string orderstatus { get; set; }
        public string regid { get; set; }
        public double? amount { get; set; }
        public string ordlocation { get; set; }
        public string items { get; set; }
        public string foodrate { get; set; }
        public string delrate { get; set; }
        public string maincategory { get; set; }
        public bool delratevis { get; set; }
    }
    /// <summary>
    /// ordno is a nullable long, while Getrecordinfo holds ordernumber as a string, so matching the
    /// two needs a conversion.
    /// </summary>
    public class Getorddet
    {
        public long id { get; set; }
        public long? custid { get; set; }
        public long? ordno { get; set; }
        public string itemcode { get; set; }
        public string itemanames { get; set; }
        public string orderby { get; set; }
        public double? itemvalue { get; set; }
        public double? itemrate { get; set; }
        public double? quantity { get; set; }
        public string itemdis { get; set; }
    }
    /// <summary>
    /// ordstatus and orderstatus are independent properties; binding fills each from its own key
    /// and nothing here keeps them equal.
    /// </summary>
    public class Getorder
    {
        public long ordernumber { get; set; }
        public DateTime? orderdate { get; set; }
        public string delvertoadd { get; set; }
        public string entityname { get; set; }
        public string ordstatus { get; set; }
        public string regid { get; set; }
        public string entityaddresss { get; set; }
        public string delvertoname { get; set; }
        public DateTime? deltime { get; set; }
        public string delby { get; set; }
        public string orderstatus { get; set; }
    }
    /// <summary>
    /// Image reference tied to a nullable regid.
    /// </summary>
    public class getoffimg
    {
        public long id { get; set; }
        public long? regid { get; set; }
        public string img1 { get; set; }
    }
    /// <summary>
    /// discper and tfrom are text, so a value such as "10" must be parsed before it can be applied.
    /// </summary>
    public class Getofferdis
    {
        public long id { get; set; }
        public long? regid { get; set; }
        public string discper { get; set; }
        public string tfrom { get; set; }
        public string subloc { get; set; }
        public string colocode { get; set; }
        public string offtype { get; set; }
        public string maincategory { get; set; }
    }
    /// <summary>
    /// userphone is decimal? here but a string in Getuserprofile and Getuseradd and long? in
    /// Getuseraddid, so the same number cannot move between these types without conversion.
    /// </summary>
    public class Getuserdet
    {
        public long id { get; set; }
        public string username { get; set; }
        public string useremail { get; set; }
        public decimal? userphone { get; set; }
    }
    /// <summary>
    /// Property names are written in lower case and snake_case so that default serialization emits
    /// keys with exactly these spellings; amount 49900 is written as "amount":49900.
    /// </summary>
    public class RazorPayload
    {
        public int amount { get; set; }
        public string currency { get; set; }
        public string receipt { get; set; }
        public int payment_capture { get; set; }
        public string phone { get; set; }
    }
    /// <summary>
    /// created_at is an int rather than a DateTime, so the timestamp stays a raw number; offer_id
    /// and the notes elements are untyped.
    /// </summary>
    public class RazorResp
    {
        public string id { get; set; }
        public string entity { get; set; }
        public int amount { get; set; }
        public int amount_paid { get; set; }
        public int amount_due { get; set; }
        public string currency { get; set; }
        public string receipt { get; set; }
        public object offer_id { get; set; }
        public string status { get; set; }
        public int attempts { get; set; }
        public List<object> notes { get; set; }
        public int created_at { get; set; }
    }
    /// <summary>
    /// Coordinates travel as the separate strings lath and longth, and netpay is an int, so it
    /// cannot hold a fractional amount.
    /// </summary>
    public class setuser
    {
        public string UserIDH { get; set; }
        public string regidh { get; set; }
        public string transid { get; set; }
        public string useraddress { get; set; }
        public string ordnoh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string phone { get; set; }
        public string location { get; set; }
        public string mcategory { get; set; }
        public int netpay { get; set; }
    }
    /// <summary>
    /// commper is the only numeric rate; pincode, GST and bank fields are all plain strings.
    /// </summary>
    public class Getreginfo
    {
        public long id { get; set; }
        public string entityname { get; set; }
        public string entityaddresss { get; set; }
        public string entitystte { get; set; }
        public string entitycity { get; set; }
        public string entitypincode { get; set; }
        public DateTime? created { get; set; }
        public string latlong { get; set; }
        public string shortname { get; set; }
        public string subloc { get; set; }
        public string bankname { get; set; }
        public string IFSC { get; set; }
        public string accountnumber { get; set; }
        public string branch { get; set; }
        public string cashondel { get; set; }
        public string gst { get; set; }
        public string foodlicense { get; set; }
        public string idproof { get; set; }
        public string gstno { get; set; }
        public string img1 { get; set; }
        public string keyword { get; set; }
        public double? commper { get; set; }
        public string pureveg { get; set; }
    }
    /// <summary>
    /// Repeats every Getreginfo field by copy and adds dist, rating, delchgs and nextbookdate; the
    /// two are unrelated types, so a change to one is not reflected in the other.
    /// </summary>
    public class Getreginfouser
    {
        public long id { get; set; }
        public string entityname { get; set; }
        public string entityaddresss { get; set; }
        public string entitystte { get; set; }
        public string entitycity { get; set; }
        public string entitypincode { get; set; }
        public DateTime? created { get; set; }
        public string latlong { get; set; }
        public string shortname { get; set; }
        public string subloc { get; set; }
        public string bankname { get; set; }
        public string IFSC { get; set; }
        public string accountnumber { get; set; }
        public string branch { get; set; }
        public string cashondel { get; set; }
        public string gst { get; set; }
        public string foodlicense { get; set; }
        public string idproof { get; set; }
        public string gstno { get; set; }
        public string img1 { get; set; }
        public string keyword { get; set; }
        public double? commper { get; set; }
        public string pureveg { get; set; }
        public string dist { get; set; }
        public double? rating { get; set; }
        public string delchgs { get; set; }
        public string nextbookdate { get; set; }
    }
    /// <summary>
    /// regid is nullable, so a recent search entry can exist without one.
    /// </summary>
    public class Getrecentsearch
    {
        public long id { get; set; }
        public string recentsearch { get; set; }
        public string searchtype { get; set; }
        public long? regid { get; set; }
    }
    /// <summary>
    /// Getitemlistid's fields minus nextbookdate, plus entityname, rating, dispdistn and offer,
    /// which repeat on every item the values Getrestsearch holds once.
    /// </summary>
    public class Getitemlsitsearch
    {
        public long id { get; set; }
        public long? cartid { get; set; }
        public long? regid { get; set; }
        public string itemcode { get; set; }
        public string itemcodeName { get; set; }
        public string itemdescription { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string ItemType { get; set; }
        public string uom { get; set; }
        public string img1 { get; set; }
        public int? uomvalue { get; set; }
        public double? itemvalue { get; set; }
        public int? itemstatus { get; set; }
        public int? itemdisplay { get; set; }
        public double? quantity { get; set; }
        public bool IsVisiblebt { get; set; }
        public bool IsVisiblelist { get; set; }
        public bool IsVisibleImg { get; set; }
        public long? itemdisprice { get; set; }
        public decimal? discount { get; set; }
        public bool IsVisibleDisc { get; set; }
        public string entityname { get; set; }
        public string rating { get; set; }
        public string dispdistn { get; set; }
        public string offer { get; set; }
    }
    public class Getuserprofile
    {
        public long id { get; set; }
        public string username { get; set; }
        public string useremail { get; set; }
        public string userphone { get; set; }
    }
    /// <summary>
    /// Header fields for one search hit, keyed by a nullable regid.
    /// </summary>
    public class Getrestsearch
    {
        public long? regid { get; set; }
        public string entityname { get; set; }
        public string rating { get; set; }
        public string dispdistn { get; set; }
        public string offer { get; set; }
    }
    /// <summary>
    /// Same header fields as Getrestsearch plus Children, so items sharing a regid can be nested
    /// under one header; Children stays null until something assigns it.
    /// </summary>
    public class Getrestsearchgroup
    {
        public long? regid { get; set; }
        public string entityname { get; set; }
        public string rating { get; set; }
        public string dispdistn { get; set; }
        public string offer { get; set; }
        public virtual List<Getitemlsitsearch> Children { get; set; }
    }
    /// <summary>
    /// Stores latitude, longitude and pincode as separate strings, with no numeric parsing here.
    /// </summary>
    public class Addressuser
    {
        public long id { get; set; }
        public string last_location { get; set; }
        public string last_latitude { get; set; }
        public string last_longitude { get; set; }
        public string last_pincode { get; set; }
        public string username { get; set; }
    }
    /// <summary>
    /// userpin and userphone are numeric, so leading zeros are not kept: 012345 is held as 12345.
    /// </summary>
    public class Getuseraddid
    {
        public long id { get; set; }
        public long? userphone { get; set; }
        public string useraddress { get; set; }
        public string usercity { get; set; }
        public long? userpin { get; set; }
        public string latlong { get; set; }
        public string landmark { get; set; }
        public string flatno { get; set; }
        public string addtype { get; set; }
        public string addname { get; set; }
        public string locality { get; set; }
        public string othval { get; set; }
    }
    /// <summary>
    /// id is an int here while most other records use long, and ordernumber, finalpayable and
    /// noofitems are strings rather than numbers.
    /// </summary>
    public class Getrecordinfo
    {
        public int id { get; set; }
        public string ustatus { get; set; }
        public string umessage { get; set; }
        public string delby { get; set; }
        public string deldelmes { get; set; }
        public string delrestmes { get; set; }
        public string entityname { get; set; }
        public string deladd { get; set; }
        public string dellatlong { get; set; }
        public string picklatlong { get; set; }
        public string delto { get; set; }
        public string ordernumber { get; set; }
        public string finalpayable { get; set; }
        public string noofitems { get; set; }
        public string delphone { get; set; }
        public string restphone { get; set; }
    }
    /// <summary>
    /// Carries the same int id, umessage and ordernumber fields as Getrecordinfo, without the
    /// delivery details.
    /// </summary>
    public class Getnotifysta
    {
        public int id { get; set; }
        public string umessage { get; set; }
        public string ordernumber { get; set; }
    }
    /// <summary>
    /// Count is stored, not computed from ItemsList, so it matches ItemsList.Count only if the code
    /// filling it keeps the two in step.
    /// </summary>
    public class CategoryItems
    {
        public string CategoryName { get; set; }
        public int Count { get; set; }
        public List<Getitemlistid> ItemsList { get; set; }
    }
    /// <summary>
    /// Compact image-and-category record with a long id.
    /// </summary>
    public class Getcustcat
    {
        public long id { get; set; }
        public string img1 { get; set; }
        public string cat1 { get; set; }
    }
}
