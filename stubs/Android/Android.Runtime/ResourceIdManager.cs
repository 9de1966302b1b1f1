// Stand-in for Mono.Android's Android.Runtime.ResourceIdManager. On Android, UpdateIdValues copies the
// application's final resource ids into the Resource classes of the libraries it uses. Here no library brings
// resources: the ids in the head's Resource designer are the final ones and keep their values, so there is
// nothing to copy.
namespace Android.Runtime {

	public static class ResourceIdManager {

		public static void UpdateIdValues ()
		{
		}
	}
}
