// Stand-in for the librarian's security scope, which belongs to the host and can't be had here.
// Like the real scope it brackets the modal editor; here it only keeps the thread's principal and
// puts it back when the scope ends.
using System;
using System.Security.Principal;
using System.Threading;

namespace Seagull.Librarian.Core
{
    public class ScopedSecurityContext : IDisposable
    {
        private readonly IPrincipal _principal = Thread.CurrentPrincipal;

        public void Dispose()
        {
            Thread.CurrentPrincipal = _principal;
        }
    }
}
