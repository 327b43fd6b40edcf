// Stand-in for the Boo.Lang namespace, which the scripts only import: one Boo type so the namespace exists.
namespace Boo.Lang {
	public interface ICallable {
		object Call(object[] args);
	}
}
