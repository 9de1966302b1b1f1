// J21-J23: saved addresses (list, delete, edit), adding one (LocateMe, SearchPlace, AddAddress) and changing the
// delivery location (SearchPlace, MAPCL), with the backend's rules they rest on (backend.md B).
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace AppTests
{
    /// <summary>
    /// xUnit runs all tests of the "UI" collection one after another, never in parallel, so the
    /// process-wide culture set in the last test cannot reach another test while it runs.
    /// </summary>
    [Collection("UI")]
    public class LocationTests
    {
        /// <summary>
        /// Each session starts the phone at these coordinates; a logged-out home page shows them as
        /// pincode 560034.
        /// </summary>
        const string Koramangala = "12.9352,77.6245";

        /// <summary>
        /// Starts a session at the start coordinates and logs in with the first seeded number; the
        /// caller owns the session and disposes it with await using.
        /// </summary>
        static async Task<Session> AshaAsync()
        {
            var phone = await Session.StartAsync(Koramangala);
            phone.LogIn("9876543210");
            return phone;
        }

        // A call as another client would make it (Ravi's id on Asha's addresses).
        static Task<string> Call(string path) =>
            new HttpClient().GetStringAsync("http://address.example:42143/items/" + path);

        [Fact]
        public async Task ChangingTheLocationSavesItAndTheHomePageReadsIt()
        {
            await using var phone = await AshaAsync();
            // On the logged-in home page, curloc opens the place search.
            Assert.StartsWith("== SearchPlace ==", phone.Do("tap curloc"));
            var s = phone.Do("type searchplace hsr");
            // The search for "hsr" gives exactly one place, so the tap on placelist 1 below has
            // only one target.
            Assert.Contains("[placelist 1] 27th Main Road | HSR Layout | Bengaluru | 560102", s);
            Assert.DoesNotContain("[placelist 2]", s);

            s = phone.Do("tap placelist 1");
            Assert.StartsWith("== MAPCL ==", s);
            // The map centres on the chosen place, and the pin sits on the same coordinates within
            // a radius of 0.08 km.
            Assert.Contains("map at 12.9116,77.6474 ±0.08 km | pin \"Search Location\" 12.9116,77.6474", s);
            Assert.Contains("27th Main Road HSR Layout Bengaluru 560102", s);

            // Confirming while logged in makes the place the delivery location, so the title
            // switches from 560034 to 560102 and distances are measured from there.
            s = phone.Do("tap Confirm Location");
            Assert.Contains("title: Delivered to :560102", s);
            Assert.Contains("[restlist 1] (pizzapiazza.png) | Pizza Piazza | Pizza, Italian, Desserts | 0.3 km", s);

            // Restart rebuilds the app from scratch, so finding 560102 again shows the choice was
            // stored and not only held in memory.
            s = phone.Restart();
            Assert.Contains("title: Delivered to :560102", s);
            Assert.Contains("[restlist 1] (pizzapiazza.png) | Pizza Piazza", s);
        }

        [Fact]
        public async Task LoggedOutConfirmShowsThePlaceWithoutSavingIt()
        {
            // No login here, so the confirm below has no user to save the place for.
            await using var phone = await Session.StartAsync(Koramangala);
            // On the logged-out home page, drbt.png opens the same place search.
            phone.Do("tap drbt.png");
            phone.Do("type searchplace indiranagar");
            phone.Do("tap placelist 1");
            var s = phone.Do("tap Confirm Location");
            Assert.StartsWith("== MainPage ==", s);
            Assert.Contains("title: Delivered to :560038", s);
            Assert.Contains("[restlist 1] (dosacorner.png) | Dosa Corner", s);

            // After a restart the title is back to the start location, so a logged-out choice
            // lasts only for that run.
            Assert.Contains("title: Delivered to :560034 | [drbt.png] | Koramangala", phone.Restart());
        }

        [Fact]
        public async Task DeleteAsksThenRemovesOnlyThatAddressOfTheUser()
        {
            await using var phone = await AshaAsync();
            // Deletes address 1 under the other user's number; Success "0" and the address still
            // listed below show the backend checks the owner along with the id.
            Assert.Contains("\"Success\":\"0\"", await Call("deluseradd?id=1&uname=9123456780"));
            phone.Do("tap menu.png");
            var s = phone.Do("tap Address");
            Assert.Contains("[addrview 1] (home.png) | Home | Flat 12B, Lakeview Apartments, 5th Cross, 80 Feet Road, Koramangala, Bengaluru, 560034 | [DELETE] | [EDIT]", s);
            Assert.Contains("[addrview 2] (work.png) | Work |", s);

            // DELETE asks first; answering No leaves both rows in place.
            Assert.Contains("-- alert: Alert! / Are you sure you want to remove this address ?  [Yes] [No]", phone.Do("tap addrview 1 DELETE"));
            Assert.Contains("[addrview 2]", phone.Do("answer No"));
            phone.Do("tap addrview 1 DELETE");
            // After Yes the work address moves up to row 1 and there is no row 2, so only the
            // tapped address was removed.
            s = phone.Do("answer Yes");
            Assert.Contains("[addrview 1] (work.png) | Work |", s);
            Assert.DoesNotContain("[addrview 2]", s);
        }

        [Fact]
        public async Task EditChangesThatAddressAndAddsNone()
        {
            await using var phone = await AshaAsync();
            // An update of address 2 under another number is refused with Success "0", and the
            // edit form below still shows the original fields.
            Assert.Contains("\"Success\":\"0\"", await Call("useraddupd?uname=9123456780&flatno=X&latlong=1,1&id=2"));
            phone.Do("tap menu.png");
            phone.Do("tap Address");
            var s = phone.Do("tap addrview 2 EDIT");
            Assert.StartsWith("== EditAddress ==", s);
            Assert.Contains("<doorno: 4th Floor, Maple Tech Park>", s);
            Assert.Contains("<street: 100 Feet Road>", s);
            Assert.Contains("<locality: Indiranagar>", s);

            // Only the door number changes; street and locality keep the values the form was
            // filled with.
            phone.Do("type doorno 5th Floor");
            s = phone.Do("tap Save");
            Assert.StartsWith("== Address ==", s);
            // Row 2 carries the new door number and no row 3 appears, so Save updated address 2
            // and did not add one.
            Assert.Contains("[addrview 1] (home.png) | Home | Flat 12B", s);
            Assert.Contains("[addrview 2] (work.png) | Work | 5th Floor, 100 Feet Road, Indiranagar, Bengaluru, 560038", s);
            Assert.DoesNotContain("[addrview 3]", s);
            // The stored coordinates are not the 1,1 of the refused call, and saving the form did
            // not move them.
            Assert.Contains("\"latlong\":\"12.9784,77.6408\"", await Call("getuseradd?uname=9876543210"));
        }

        [Fact]
        public async Task AddingAnAddressGoesFromTheMapToTheForm()
        {
            await using var phone = await AshaAsync();
            phone.Do("tap menu.png");
            phone.Do("tap Address");
            phone.Do("location 12.9116,77.6474"); // the phone is at HSR Layout, the delivery location still Koramangala
            var s = phone.Do("tap + Add New Address");
            // Add New Address opens LocateMe at the phone's own position, not at the delivery
            // location.
            Assert.StartsWith("== LocateMe ==", s);
            Assert.Contains("map at 12.9116,77.6474 ±0.08 km | pin \"Search Location\" 12.9116,77.6474", s);
            // Confirming leads to the form with the pincode of the phone's position.
            Assert.Contains("<pincode: 560102>", phone.Do("tap Confirm Location"));

            // Back returns to the map, and Change opens the place search from there.
            phone.Do("back");
            phone.Do("tap Change");
            phone.Do("type searchplace indiranagar");
            s = phone.Do("tap placelist 1");
            // Picking a place returns to LocateMe, now pinned on the place and not on the phone.
            Assert.StartsWith("== LocateMe ==", s);
            Assert.Contains("pin \"Search Location\" 12.9784,77.6408", s);
            Assert.Contains("100 Feet Road Indiranagar Bengaluru 560038", s);

            s = phone.Do("tap Confirm Location");
            Assert.StartsWith("== AddAddress ==", s);
            // The form's pincode follows the searched place: 560038, not the 560102 of the first
            // confirm.
            Assert.Contains("<pincode: 560038>", s);
            // Choosing Work sets the row's icon to work.png.
            phone.Do("tap Work");
            phone.Do("type doorno 7");
            phone.Do("type street CMH Road");
            s = phone.Do("tap Save");
            // The new address is row 3, after the two existing ones, and its text joins only the
            // fields that were filled: door, street and pincode.
            Assert.Contains("[addrview 3] (work.png) | Work | 7, CMH Road, 560038", s);
        }

        [Fact]
        public async Task WithoutANetworkTheAddressPagesSaySoAndKeepRunning()
        {
            await using var phone = await AshaAsync();
            phone.Do("tap menu.png");
            // While offline, each backend call fails; the alert carries the message of an HTTP
            // response with status 502.
            phone.Offline(true);
            const string faild = "-- alert: Faild / Response status code does not indicate success: 502 (Bad Gateway).";
            // Each step below makes one backend call, must show the alert, is dismissed with OK
            // and must leave the page usable for the next step.
            Assert.Contains(faild, phone.Do("tap Address"));
            phone.Do("answer OK");
            // The network comes back for one load, so the list is on screen before the next
            // offline steps.
            phone.Offline(false);
            phone.Do("back");
            phone.Do("tap Address");
            phone.Offline(true);
            Assert.Contains(faild, phone.Do("tap addrview 2 EDIT"));
            phone.Do("answer OK");
            Assert.Contains(faild, phone.Do("tap Save"));
            phone.Do("answer OK");
            phone.Do("back");
            phone.Do("tap addrview 1 DELETE");
            Assert.Contains(faild, phone.Do("answer Yes"));
            phone.Do("answer OK");
            phone.Do("tap + Add New Address");
            Assert.Contains(faild, phone.Do("tap Confirm Location"));
            phone.Do("answer OK");
            // Dragging the pin also looks up the place and fails the same way.
            Assert.Contains(faild, phone.Do("pin Search Location"));
            phone.Do("answer OK");
            // A failed Save stays on AddAddress with the alert, and the page text contains no
            // "!!".
            var s = phone.Do("tap Save");
            Assert.StartsWith("== AddAddress ==", s);
            Assert.Contains(faild, s);
            Assert.DoesNotContain("!!", s);
        }

        [Fact]
        public async Task SavingAnAddressThatIsGoneSaysSo()
        {
            await using var phone = await AshaAsync();
            phone.Do("tap menu.png");
            phone.Do("tap Address");
            phone.Do("tap addrview 2 EDIT");
            // The address is deleted while its edit form is open; Success "1" confirms the backend
            // removed it.
            Assert.Contains("\"Success\":\"1\"", await Call("deluseradd?id=2&uname=9876543210"));
            var s = phone.Do("tap Save");
            // Saving an address that no longer exists keeps the form open and shows an error alert
            // instead of returning to the list.
            Assert.StartsWith("== EditAddress ==", s);
            Assert.Contains("-- alert: Notification / Error  [Ok]", s);
        }

        [Fact]
        public async Task UseCurrentLocationMovesTheMapAndWhatIsSaved()
        {
            await using var phone = await AshaAsync();
            phone.Do("location 12.9116,77.6474"); // HSR Layout
            phone.Do("tap curloc");
            phone.Do("type searchplace indiranagar");
            phone.Do("tap placelist 1");
            // On MAPCL for the searched place, Use Current Location moves the map back to the
            // phone's position.
            Assert.Contains("map at 12.9116,77.6474 ±0.08 km", phone.Do("tap Use Current Location"));
            // Confirm then saves the phone's position and not the searched place: the title shows
            // 560102, and the backend stores latitude 12.9116.
            Assert.Contains("title: Delivered to :560102", phone.Do("tap Confirm Location"));
            Assert.Contains("\"last_latitude\":\"12.9116\"", await Call("address_user_cart?UserIDH=9876543210"));

            // The phone moves away and back again below, so the second check can tell the new
            // position from one read earlier.
            phone.Do("location " + Koramangala);
            phone.Do("tap menu.png");
            phone.Do("tap Address");
            phone.Do("tap + Add New Address");
            phone.Do("location 12.9116,77.6474");
            Assert.Contains("map at 12.9116,77.6474 ±0.08 km", phone.Do("tap Use Current Location"));
            Assert.Contains("<pincode: 560102>", phone.Do("tap Confirm Location"));
        }

        [Fact]
        public async Task APhoneThatWritesADecimalCommaSavesTheNewAddress()
        {
            // New threads with no culture of their own now format numbers the German way, with a
            // decimal comma, as 12,9116.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                await using var phone = await AshaAsync();
                phone.Do("tap menu.png");
                phone.Do("tap Address");
                phone.Do("location 12.9116,77.6474");
                phone.Do("tap + Add New Address");
                phone.Do("tap Confirm Location");
                phone.Do("type doorno 7");
                // Save succeeds, and the row has location.png as its icon because no address type
                // was tapped.
                Assert.Contains("[addrview 3] (location.png) | 7, 560102", phone.Do("tap Save"));
            }
            finally
            {
                // Null clears the default, so later tests format numbers with the system culture
                // again.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }
    }
}
