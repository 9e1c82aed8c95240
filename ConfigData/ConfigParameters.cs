using System.Security.Cryptography;
using System.Security.Authentication;

namespace ConfigData
{
	/// <summary>
	/// Instances are written and read back as XML through XmlSerializer.
	/// </summary>
	public class ConfigParameters
	{
      /* need to have a public constructor, and the class does not need to be sealed
       * if we are to serialize it out and it in, since XmlSerializer requires a public constructor 
       */

      public ConfigParameters()
      {
      }
	}
}
