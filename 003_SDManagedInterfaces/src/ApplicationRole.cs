/*
 * Reads this machine's DNS domain name and machine name once, in the static constructor, and uses
 * them to build the SDAdministrator group names that CheckUserValidity tests against the caller of
 * the current WCF operation. CheckUserValidity grants access by returning normally and refuses it
 * by throwing, so a service operation has to call it before doing any work. GetCurrentUserName
 * reads the same WCF security context but only reports the caller's Windows account name. Each
 * step is written to the log through LogUtility.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.DirectoryServices;
using System.Security.Principal;
using System.Management;
using System.Net.Sockets;
using System.Management.Instrumentation;
using System.Configuration.Install;
using System.Runtime.Remoting;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    static public class ApplicationRole
    {
        /// <summary>
        /// DNS domain of this computer as read by GetComputerNameEx; it stays at its initial value
        /// if that call returns false.
        /// </summary>
        static public string szDomainName;
        /// <summary>
        /// Machine name from Environment.MachineName, used to build the local SDAdministrator group
        /// name.
        /// </summary>
        static public string szMachineName;

        /// <summary>
        /// Runs once, before the first access to any static member, so both names are set before
        /// CheckUserValidity builds its group names. Any exception is logged and swallowed, and the
        /// fields keep whatever was assigned before it.
        /// </summary>
        static ApplicationRole()
        {
            szDomainName = "";
            szMachineName = "";
            try
            {
                LogUtility.WriteLog("ApplicationRole static constructor called");
                bool bRet;
                StringBuilder builder = new StringBuilder(260);
                uint size = 260;
                // size carries the buffer's capacity of 260 characters into the call; only a true
                // result copies the buffer into szDomainName.
                bRet = Win32Call.GetComputerNameEx(Win32Call.COMPUTER_NAME_FORMAT.ComputerNameDnsDomain, builder, ref size);
                if (bRet == true)
                {
                    szDomainName = builder.ToString();
                    LogUtility.WriteLog(string.Format("Domain name returned is {0}", szDomainName));
                }
                // Read even when the domain lookup returned false.
                szMachineName = System.Environment.MachineName;
                LogUtility.WriteLog(string.Format("Machine name returned is {0}", szMachineName));
            }
            catch (System.Exception ex)
            {
                LogUtility.WriteLog("ApplicationRole static constructor thrown an exception reason = " + ex.Message);
            }
            finally
            {
                LogUtility.WriteLog("ApplicationRole static constructor returned");
            }
        }
        /// <summary>
        /// Returns the Windows account name of the caller of the current WCF operation. Any
        /// exception, such as one raised when there is no security context, is logged, and the
        /// method then returns its initial value instead of throwing.
        /// </summary>
        static public string GetCurrentUserName()
        {
            string szUsername = "";
            try
            {
                LogUtility.WriteLog("GetCurrentUserName API called");
                WindowsIdentity id = ServiceSecurityContext.Current.WindowsIdentity;
                szUsername = id.Name;
                LogUtility.WriteLog("WCF Security context user name is identified as " + szUsername);
            }
            catch (System.Exception ex)
            {
                LogUtility.WriteLog("GetCurrentUserName API thrown an exception reason = "+ex.Message);
            }
            finally
            {
                LogUtility.WriteLog("GetCurrentUserName API returned");
            }
            return szUsername;
        }

        /// <summary>
        /// The checks run in order: bypass endpoint, presence of a Windows identity, local
        /// Administrators role, local SDAdministrator group, then domain SDAdministrator group. The
        /// first check that matches ends the method. Any refusal is logged and rethrown unchanged.
        /// </summary>
        static public void CheckUserValidity()
        {
            LogUtility.WriteLog("CheckUserValidity API called");
            bool bRetDomain = false;
            bool bRetLocal = false;
            bool bSDAdminLocal = false;
            bool bSDAdminDomain = false;
            // Group names take the form DOMAIN\group; for example, a machine named HOST01 gives
            // "HOST01\SDAdministrator".
            string szDomainGrp = string.Format("{0}\\SDAdministrator", szDomainName);
            string szLocalGrp = string.Format("{0}\\SDAdministrator", szMachineName);
            string szDomainAdministratorsGrp = "BUILTIN\\Administrators";
            try
            {
                //Bypass check if local access is requested.
                OperationContext oc = OperationContext.Current;
                // The bypass applies only when the operation is hosted by an SDAPIServiceHost; any
                // other host, or a call made outside an operation context, goes straight to the
                // identity checks.
                if ((null != oc) && (null != oc.Host) && (oc.Host is SDAPIServiceHost))
                {
                    SDAPIServiceHost host = (SDAPIServiceHost)oc.Host;

                    // The endpoint's address string has to equal the host's bypass URL exactly,
                    // and a caller on that endpoint is let through without any identity check.
                    if(oc.EndpointDispatcher.EndpointAddress.ToString().Equals(host.GetURLToBypassAccessCheck()))
                    {
                        LogUtility.WriteLog("Bypassing Access Check.");
                        return;
                    }
                }

                System.Security.Principal.WindowsPrincipal oWindowsPrincipal = null;
                System.Security.Principal.WindowsIdentity oWindowsIdentity = null;
                System.Security.Principal.IIdentity oPrimaryIdentity = null;
                System.ServiceModel.ServiceSecurityContext oServiceSecurityContext = System.ServiceModel.ServiceSecurityContext.Current;
                // A caller without a security context or a Windows identity is refused; the
                // principal built here is the one every later role test uses.
                if (oServiceSecurityContext != null)
                {
                    oWindowsIdentity = oServiceSecurityContext.WindowsIdentity;
                    if (oWindowsIdentity != null)
                    {
                        LogUtility.WriteLog(string.Format("WindowsIdentity: {0}", oWindowsIdentity.Name));
                        oWindowsPrincipal = new WindowsPrincipal(oWindowsIdentity);
                    }
                    else
                    {
                        LogUtility.WriteLog("Caller did not provide Windows Identity.");
                        oPrimaryIdentity = oServiceSecurityContext.PrimaryIdentity;
                        LogUtility.WriteLog(string.Format("PrimaryIdentity: {0}", oPrimaryIdentity.Name));                        
                        throw new System.Exception("Access Denied: Caller did not provide Windows Identity.");
                    }
                }
                else
                {
                    throw new System.Exception("Access Denied: Security context is not provided by the caller.");
                }
                //Check if the caller is in local administrators group.
                bRetLocal = oWindowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
                // Both branches below return, so any member of the local Administrators role is
                // allowed; the BUILTIN\Administrators test only decides which message is logged.
                if (bRetLocal == true)
                {
                    bRetDomain = oWindowsPrincipal.IsInRole(szDomainAdministratorsGrp);                    
                    if (bRetDomain == true)
                    {
                        LogUtility.WriteLog("Local Admin, Yes allow access");
                        return;
                    }
                    else
                    {
                        LogUtility.WriteLog("Domain Admin- allow access");
                        return;
                    }                    
                }
                else //Check if the user is local SDAdmin
                {
                    LogUtility.WriteLog("Not Local or Domain Admin, check for local SDAdmin");
                    // Reached only by callers outside the local Administrators role.
                    bSDAdminLocal = oWindowsPrincipal.IsInRole(szLocalGrp);
                    if (bSDAdminLocal == true)
                    {
                        LogUtility.WriteLog("Local SDAdmin, yes allow access");
                        return;
                    }
                    else
                    {
                        //Check if the user is a Domain SD Admin.
                        LogUtility.WriteLog("Not Local SDAdmin, check for Domain SDAdmin");
                        bSDAdminDomain = oWindowsPrincipal.IsInRole(szDomainGrp);
                        if (bSDAdminDomain == true)
                        {
                            LogUtility.WriteLog("Domain SDAdmin, yes allow access");
                            return;
                        }
                    }                   

                    // A caller in none of the groups is refused, whether it logged in from this
                    // machine or from another one.
                    throw new System.Exception("Access Denied: User does not have enough rights to perform this operation");
                }
            }
            catch (System.Exception ex)
            {
                // The denial exceptions thrown above also pass through here, so each refusal is
                // logged before it reaches the caller.
                LogUtility.WriteLog("CheckUserValidity Thrown Exception Reason :" + ex.Message);
                throw;
            }
            finally
            {
                // Runs on every exit, including the bypass and the early returns.
                LogUtility.WriteLog("CheckUserValidity API returned");
            }
            return;
        }
    }
}
