/*
 * A credential policy that approves sending credentials for every challenge, whatever the URI,
 * request, credential or module.
 */
using System;
using System.Net;
namespace CredentialPolicies
{
	internal class AlwaysSendCredentialPolicy : ICredentialPolicy
	{
		bool ICredentialPolicy.ShouldSendCredential(Uri challengeUri, WebRequest request, NetworkCredential credential, IAuthenticationModule authenticationModule)
		{
			return true;
		}
	}
}
