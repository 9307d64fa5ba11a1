/*
 * Callback contract with one method, Finished, that receives a TestConnectResult.
 */
using DeskConnect.synchronize;

namespace DeskConnect.Helper
{
	public interface ITestConnect
	{
		void Finished(TestConnectResult result);
	}

}
