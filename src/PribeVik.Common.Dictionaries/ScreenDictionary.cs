/*
 * Builds a fixed, in-code catalogue of navigation screens for several modules and returns it as a
 * list of plain ScreenSeedData records. GetScreens creates a new list on every call. It appends
 * one record per screen in a fixed written order, taking each Id from a local counter that starts
 * at 1, so a record's Id depends only on its position in that order. Records are grouped by
 * ModuleId, with a comment naming each group, and each carries a route fragment, an icon name, a
 * display order number and a JSON settings string. Nothing is read from outside the method, so
 * every call yields the same content.
 */
using System.Collections.Generic;
using System.Linq.Dynamic.Core;
using System.Security.Cryptography;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.ComponentModel;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace PribeVik.Common.Dictionaries
{
    /// <summary>
    /// The class keeps no fields or cached results, so each call to GetScreens rebuilds the whole
    /// catalogue from the literals below.
    /// </summary>
    public static class ScreenDictionary
    {
        /// <summary>
        /// Returns 137 records whose Ids run from 1 to 137 in insertion order. Each row is written
        /// as one object initializer. Any property a row leaves out keeps the default declared in
        /// ScreenSeedData. For example, ParentScreenId stays null, and a string left unset stays as
        /// its declared default.
        /// </summary>
        public static List<ScreenSeedData> GetScreens()
        {
            // A fresh list is allocated on each call, so a caller that adds, removes or edits
            // records changes only its own copy. The next call still returns the full original
            // set.
            var screens = new List<ScreenSeedData>();
            // Every row reads this counter with a post-increment, so a row receives the current
            // value and then advances it. Analytics gets 1 and eCommerce gets 2. The HRM dashboard
            // gets 3 and the Core HR Reports Hub gets 27. Inserting, removing or moving any row
            // renumbers every row after it. For example, one new row before that Reports Hub would
            // turn its 27 into 28. Ids therefore stay fixed only while the order and count of
            // earlier rows stay the same.
            int id = 1;
            
// EMS
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 1, Code = "analytics", Name = "Analytics", RouteUrl = "analytics", Icon = "circle", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"danalytics\",\"roles\":[\"Admin\"]}" });
// The Analytics row above is the only entry whose JsonConfig also carries a roles array, holding
// Admin. This row, like most others, has only the animation key. The strings are hand-escaped JSON
// stored as raw text and are never parsed in this method, so a broken quote or brace in one of
// them is not detected here.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 1, Code = "ecommerce", Name = "eCommerce", RouteUrl = "ecommerce", Icon = "circle", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"decommerce\"}" });

// HRM
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 2, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "circle", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"IamDashboardComponent\"}" });
// Codes such as dashboard appear again under ModuleId 3, 4, 5 and later modules, so Code alone
// does not single out a screen. In this list, each pair of ModuleId and Code occurs only once.
// Every HRM row uses the circle icon. The eight HRM rows take Ids 3 to 10.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 2, Code = "user-list", Name = "User List", RouteUrl = "user-list", Icon = "circle", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"UserListComponent\"}" });
// The :id part of this RouteUrl is kept as literal text in the string, not filled in here. Only
// some rows with such a segment also add a path key of view/:id to JsonConfig: this row, Role
// Details and Tenant Details. Employee Profile, Lead Details, Opportunity Details and Tenant
// Configurations have :id in RouteUrl but no path key.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 2, Code = "user-details", Name = "User Details", RouteUrl = "user-details/:id", Icon = "circle", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"UserDetailsComponent\",\"path\":\"view/:id\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 2, Code = "role-list", Name = "Role List", RouteUrl = "role-list", Icon = "circle", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"RoleListComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 2, Code = "role-details", Name = "Role Details", RouteUrl = "role-details/:id", Icon = "circle", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"RoleDetailsComponent\",\"path\":\"view/:id\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 2, Code = "role-permissions", Name = "Role Permissions", RouteUrl = "role-permissions", Icon = "circle", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"RolePermissionsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 2, Code = "audit-log", Name = "Audit Log", RouteUrl = "audit-log", Icon = "circle", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"AuditLogComponent\"}" });
// This is the last HRM row and takes Id 10. The Core HR group that follows starts at Id 11 and
// switches to ModuleId 3.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 2, Code = "configurations", Name = "Configurations", RouteUrl = "configurations", Icon = "circle", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"IamConfigurationsComponent\"}" });


// Core HR
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "layout", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"HrDashboardComponent\"}" });
// Unlike the HRM group, the Core HR rows use different icon names from row to row. Icon is only a
// stored name string and is not checked against any icon set in this method. Core HR runs from Id
// 11 for its dashboard to Id 20 for the document vault.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "employee-list", Name = "Employee List", RouteUrl = "employee-list", Icon = "users", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"EmployeeListComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "employee-profile", Name = "Employee Profile", RouteUrl = "employee-profile/:id", Icon = "user", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"EmployeeProfileComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "onboarding-tasks", Name = "Onboarding Tasks", RouteUrl = "onboarding-tasks", Icon = "user-plus", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"HrOnboardingTasksComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "departments-positions", Name = "Departments & Positions", RouteUrl = "departments-positions", Icon = "layers", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"DepartmentsPositionsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "leave-management", Name = "Leave Management", RouteUrl = "leave-management", Icon = "calendar", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"LeaveManagementComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "holiday-calendar", Name = "Holiday Calendar", RouteUrl = "holiday-calendar", Icon = "calendar", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"HolidayCalendarComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "performance-reviews", Name = "Performance Reviews", RouteUrl = "performance-reviews", Icon = "star", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"PerformanceReviewsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "training-certifications", Name = "Training & Certifications", RouteUrl = "training-certifications", Icon = "award", SequenceNumber = 9, RequiresAuth = true, JsonConfig = "{\"animation\":\"TrainingCertificationsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "document-vault", Name = "HR Document Vault", RouteUrl = "document-vault", Icon = "folder", SequenceNumber = 10, RequiresAuth = true, JsonConfig = "{\"animation\":\"DocumentVaultComponent\"}" });

// Time & Attendance
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "shift-roster-planning", Name = "Shift & Roster Planning", RouteUrl = "shift-roster-planning", Icon = "circle", ParentScreenId = null, SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"ShiftRosterPlanningComponent\"}" });
// The Time & Attendance rows keep ModuleId 3 but restart SequenceNumber at 1. Within module 3, the
// numbers 1 to 6 are therefore each used twice. For example, the Core HR dashboard and
// shift-roster-planning both have 1. Sorting module 3 by SequenceNumber alone leaves those pairs
// tied. Setting ParentScreenId to null gives the same value as leaving it out. These six rows take
// Ids 21 to 26.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "employee-timesheet", Name = "Employee Timesheet", RouteUrl = "employee-timesheet", Icon = "circle", ParentScreenId = null, SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"EmployeeTimesheetComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "attendance-register", Name = "Attendance Register", RouteUrl = "attendance-register", Icon = "circle", ParentScreenId = null, SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"AttendanceRegisterComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "attendance-policies-rules", Name = "Attendance Policies & Rules", RouteUrl = "attendance-policies-rules", Icon = "circle", ParentScreenId = null, SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"AttendancePoliciesRulesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "geofences-device-setup", Name = "Geofences & Device Setup", RouteUrl = "geofences-device-setup", Icon = "circle", ParentScreenId = null, SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"GeofencesDeviceSetupComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "attendance-exceptions", Name = "Attendance Exceptions", RouteUrl = "attendance-exceptions", Icon = "circle", ParentScreenId = null, SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"AttendanceExceptionsComponent\"}" });

// This Reports Hub gets Id 27. Its SequenceNumber of 12 is the largest in module 3, so it comes
// after every other module 3 screen when ordered by that number. The value 11 is not used by any
// module 3 row.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 3, Code = "reports", Name = "Reports Hub", RouteUrl = "reports", Icon = "file-text", SequenceNumber = 12, RequiresAuth = true, JsonConfig = "{\"animation\":\"HrReportsComponent\"}" });


// CRM
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "trending-up", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"CrmDashboardComponent\"}" });
// The CRM group under ModuleId 4 runs from Id 28 to Id 41. Its SequenceNumber values run 1 to 14
// without gaps or repeats. Its reports screen uses the Code reports-hub, while module 3 uses
// reports, so the two modules do not share a code for their report screens.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "leads-list", Name = "Leads List", RouteUrl = "leads-list", Icon = "users", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"LeadsListComponent\"}" });
// RouteUrl carries a literal :id segment, but JsonConfig has only the animation key and no path
// entry, unlike the HRM and tenant detail rows.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "lead-details", Name = "Lead Details", RouteUrl = "lead-details/:id", Icon = "user", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"LeadDetailsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "opportunities-pipeline", Name = "Pipeline", RouteUrl = "opportunities-pipeline", Icon = "layers", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"OpportunitiesPipelineComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "opportunity-details", Name = "Opportunity Details", RouteUrl = "opportunity-details/:id", Icon = "briefcase", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"OpportunityDetailsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "activities", Name = "Activities", RouteUrl = "activities", Icon = "activity", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"ActivitiesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "tasks-calendar", Name = "Tasks Calendar", RouteUrl = "tasks-calendar", Icon = "calendar", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"TasksCalendarComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "campaign", Name = "Campaign", RouteUrl = "campaign", Icon = "target", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"CampaignComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "teams", Name = "Teams", RouteUrl = "teams", Icon = "users", SequenceNumber = 9, RequiresAuth = true, JsonConfig = "{\"animation\":\"TeamsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "reports-hub", Name = "Reports Hub", RouteUrl = "reports-hub", Icon = "file-text", SequenceNumber = 10, RequiresAuth = true, JsonConfig = "{\"animation\":\"ReportsHubComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "crm-settings", Name = "CRM Settings", RouteUrl = "crm-settings", Icon = "settings", SequenceNumber = 11, RequiresAuth = true, JsonConfig = "{\"animation\":\"CrmSettingsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "import-export", Name = "Import / Export", RouteUrl = "import-export", Icon = "download", SequenceNumber = 12, RequiresAuth = true, JsonConfig = "{\"animation\":\"ImportExportComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "third-party-integrations", Name = "Third Party Integrations", RouteUrl = "third-party-integrations", Icon = "link", SequenceNumber = 13, RequiresAuth = true, JsonConfig = "{\"animation\":\"ThirdPartyIntegrationsComponent\"}" });
// This is the last CRM row, with Id 41. The Inventory group that follows starts at Id 42 under
// ModuleId 5.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 4, Code = "workflows", Name = "Workflows", RouteUrl = "workflows", Icon = "git-branch", SequenceNumber = 14, RequiresAuth = true, JsonConfig = "{\"animation\":\"WorkflowsComponent\"}" });


// Inventory Management
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "dashboard", Name = "Inventory Dashboard", RouteUrl = "dashboard", Icon = "package", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"InvDashboardComponent\"}" });
// Name is free display text, separate from Code. For example, the row above uses Code dashboard
// with Name Inventory Dashboard, and the transfers row below shows as Stock Transfers. Changing a
// Name leaves Code and RouteUrl unchanged.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "stock-management", Name = "Stock Management", RouteUrl = "stock-management", Icon = "layers", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"StockManagementComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "warehouse-management", Name = "Warehouse Management", RouteUrl = "warehouse-management", Icon = "home", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"WarehouseManagementComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "inventory-management", Name = "Inventory Management", RouteUrl = "inventory-management", Icon = "archive", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"InventoryManagementComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "sku-management", Name = "SKU Management", RouteUrl = "sku-management", Icon = "hash", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"SkuManagementComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "categories", Name = "Categories", RouteUrl = "categories", Icon = "folder", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"CategoriesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "attributes", Name = "Attributes", RouteUrl = "attributes", Icon = "tag", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"AttributesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "tags", Name = "Tags", RouteUrl = "tags", Icon = "bookmark", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"TagsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "pricing", Name = "Pricing", RouteUrl = "pricing", Icon = "dollar-sign", SequenceNumber = 9, RequiresAuth = true, JsonConfig = "{\"animation\":\"PricingComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "office-inventory", Name = "Office Inventory", RouteUrl = "office-inventory", Icon = "briefcase", SequenceNumber = 10, RequiresAuth = true, JsonConfig = "{\"animation\":\"OfficeInventoryComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "transfers", Name = "Stock Transfers", RouteUrl = "transfers", Icon = "arrow-left-right", SequenceNumber = 11, RequiresAuth = true, JsonConfig = "{\"animation\":\"TransfersComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "adjustments", Name = "Stock Adjustments", RouteUrl = "adjustments", Icon = "edit-3", SequenceNumber = 12, RequiresAuth = true, JsonConfig = "{\"animation\":\"AdjustmentsComponent\"}" });
// This is the last Inventory row and takes Id 54. Its Code and RouteUrl are both reports, the same
// pair used by module 3's Reports Hub. The two rows stay distinct only through ModuleId and Id.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 5, Code = "reports", Name = "Inventory Reports", RouteUrl = "reports", Icon = "file-text", SequenceNumber = 13, RequiresAuth = true, JsonConfig = "{\"animation\":\"ReportsComponent\"}" });

// Fleet Management
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "truck", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"FleetDashboardComponent\"}" });
// Every Fleet Management row under ModuleId 6 uses the truck icon. The group runs from Id 55 to Id
// 64, with SequenceNumber 1 to 10 in order.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "fleet-list", Name = "Fleet List", RouteUrl = "fleet-list", Icon = "truck", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"FleetListComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "vehicle-registry", Name = "Vehicle Registry", RouteUrl = "vehicle-registry", Icon = "truck", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"VehicleRegistryComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "driver-assignments", Name = "Driver Assignments", RouteUrl = "driver-assignments", Icon = "truck", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"DriverAssignmentsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "trip-planning", Name = "Trip Planning & Dispatch", RouteUrl = "trip-planning", Icon = "truck", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"TripPlanningComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "live-tracking", Name = "Live Trip Tracking", RouteUrl = "live-tracking", Icon = "truck", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"LiveTrackingComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "fuel-logs", Name = "Fuel Logs", RouteUrl = "fuel-logs", Icon = "truck", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"FuelLogsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "maintenance", Name = "Maintenance Work Orders", RouteUrl = "maintenance", Icon = "truck", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"MaintenanceComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "document-renewals", Name = "Document Renewals", RouteUrl = "document-renewals", Icon = "truck", SequenceNumber = 9, RequiresAuth = true, JsonConfig = "{\"animation\":\"DocumentRenewalsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 6, Code = "reports", Name = "Reports Hub", RouteUrl = "reports", Icon = "truck", SequenceNumber = 10, RequiresAuth = true, JsonConfig = "{\"animation\":\"FleetReportsComponent\"}" });


// Employee Self Service (ESS)
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 7, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "layout", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"EfsDashboardComponent\"}" });
// The Employee Self Service group under ModuleId 7 takes Ids 65 to 72. In this group, Code and
// RouteUrl are equal on every row. The same holds for the Fleet, FMS, Procurement and tenant
// groups. The ESM group does not follow this.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 7, Code = "my-attendance", Name = "My Attendance", RouteUrl = "my-attendance", Icon = "clock", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"MyAttendanceComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 7, Code = "leaves", Name = "Apply for Leave", RouteUrl = "leaves", Icon = "calendar", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"LeavesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 7, Code = "leave-approval", Name = "Leave Approval", RouteUrl = "leave-approval", Icon = "check-circle", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"LeaveApprovalComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 7, Code = "salary-slips", Name = "Salary Slips", RouteUrl = "salary-slips", Icon = "file-text", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"SalarySlipsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 7, Code = "reimbursements", Name = "Apply for Reimbursement", RouteUrl = "reimbursements", Icon = "dollar-sign", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"ReimbursementsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 7, Code = "survey-forms", Name = "Fill Survey Forms", RouteUrl = "survey-forms", Icon = "clipboard", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"SurveyFormsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 7, Code = "leave-balances", Name = "My Leave Balances", RouteUrl = "leave-balances", Icon = "pie-chart", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"LeaveBalancesComponent\"}" });

// Financial Management (FMS)
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "layout", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"FmsDashboardComponent\"}" });
// The Financial Management group under ModuleId 8 runs from Id 73 for its dashboard to Id 84 for
// its Reports Hub. Its SequenceNumber values run 1 to 12 without repeats.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "chart-of-accounts", Name = "Chart of Accounts", RouteUrl = "chart-of-accounts", Icon = "list", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"ChartOfAccountsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "journal-entries", Name = "Journal Entries", RouteUrl = "journal-entries", Icon = "book", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"JournalEntriesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "payments", Name = "Payments", RouteUrl = "payments", Icon = "credit-card", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"PaymentsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "receipts", Name = "Receipts", RouteUrl = "receipts", Icon = "check-circle", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"ReceiptsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "expenses", Name = "Expenses", RouteUrl = "expenses", Icon = "trending-down", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"ExpensesComponent\"}" });
// This row has the same Code, RouteUrl and animation value as the ESS reimbursements row, which is
// Id 70. This one is Id 79 and differs only in ModuleId, Name and Icon. Any lookup that ignores
// ModuleId cannot tell these two apart.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "reimbursements", Name = "Reimbursements", RouteUrl = "reimbursements", Icon = "refresh-cw", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"ReimbursementsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "payroll", Name = "Payroll", RouteUrl = "payroll", Icon = "users", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"PayrollComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "loan-management", Name = "Loan Management", RouteUrl = "loan-management", Icon = "dollar-sign", SequenceNumber = 9, RequiresAuth = true, JsonConfig = "{\"animation\":\"LoanManagementComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "tax-currency-settings", Name = "Tax & Currency Settings", RouteUrl = "tax-currency-settings", Icon = "settings", SequenceNumber = 10, RequiresAuth = true, JsonConfig = "{\"animation\":\"TaxCurrencySettingsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "bank-reconciliation", Name = "Bank Reconciliation", RouteUrl = "bank-reconciliation", Icon = "refresh-cw", SequenceNumber = 11, RequiresAuth = true, JsonConfig = "{\"animation\":\"BankReconciliationComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 8, Code = "reports-hub", Name = "Reports Hub", RouteUrl = "reports-hub", Icon = "bar-chart-2", SequenceNumber = 12, RequiresAuth = true, JsonConfig = "{\"animation\":\"FmsReportsHubComponent\"}" });

// Procurement & Supply Chain
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "layout", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"ProcDashboardComponent\"}" });
// The Procurement group under ModuleId 9 holds 21 rows, from Id 85 to Id 105. The rows are written
// in three runs that each restart SequenceNumber.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "suppliers", Name = "Suppliers", RouteUrl = "suppliers", Icon = "users", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"SuppliersComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "purchase-requisitions", Name = "Purchase Requisitions", RouteUrl = "purchase-requisitions", Icon = "file-text", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"PurchaseRequisitionsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "pr-approvals", Name = "PR Approvals", RouteUrl = "pr-approvals", Icon = "check-circle", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"PrApprovalsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "purchase-orders", Name = "Purchase Orders", RouteUrl = "purchase-orders", Icon = "shopping-cart", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"PurchaseOrdersComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "goods-receipts", Name = "Goods Receipts", RouteUrl = "goods-receipts", Icon = "package", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"GoodsReceiptsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "supplier-bills", Name = "Supplier Bills (AP)", RouteUrl = "supplier-bills", Icon = "file", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"SupplierBillsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "supplier-quotes", Name = "Supplier Quotes", RouteUrl = "supplier-quotes", Icon = "message-square", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"SupplierQuotesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "procurement-settings", Name = "Procurement Settings", RouteUrl = "procurement-settings", Icon = "settings", SequenceNumber = 9, RequiresAuth = true, JsonConfig = "{\"animation\":\"ProcurementSettingsComponent\"}" });

// SequenceNumber starts again at 1 here, and again at the Contracts List row further down. Within
// module 9, the value 1 is held by the dashboard, discount-pricing-rules and contracts-list, and 2
// to 5 are each shared too. These rows set ParentScreenId to null explicitly, which matches the
// default.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "discount-pricing-rules", Name = "Discount & Pricing Rules", RouteUrl = "discount-pricing-rules", Icon = "circle", ParentScreenId = null, SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"DiscountPricingRulesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "quote-approvals", Name = "Quote Approvals", RouteUrl = "quote-approvals", Icon = "circle", ParentScreenId = null, SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"QuoteApprovalsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "customer-quote-portal", Name = "Customer Quote Portal", RouteUrl = "customer-quote-portal", Icon = "circle", ParentScreenId = null, SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"CustomerQuotePortalComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "quote-to-order-conversion", Name = "Quote-to-Order/Contract Conversion", RouteUrl = "quote-to-order-conversion", Icon = "circle", ParentScreenId = null, SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"QuoteToOrderConversionComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "quotation-settings", Name = "Quotation Settings", RouteUrl = "quotation-settings", Icon = "circle", ParentScreenId = null, SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"QuotationSettingsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "contracts-list", Name = "Contracts List", RouteUrl = "contracts-list", Icon = "circle", ParentScreenId = null, SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"ContractsListComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "contract-editor", Name = "Contract Editor & Terms", RouteUrl = "contract-editor", Icon = "circle", ParentScreenId = null, SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"ContractEditorComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "renewals-calendar", Name = "Renewals Calendar", RouteUrl = "renewals-calendar", Icon = "circle", ParentScreenId = null, SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"RenewalsCalendarComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "sla-definitions", Name = "SLA Definitions", RouteUrl = "sla-definitions", Icon = "circle", ParentScreenId = null, SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"SlaDefinitionsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "service-catalog", Name = "Service Catalog", RouteUrl = "service-catalog", Icon = "circle", ParentScreenId = null, SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"ServiceCatalogComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "service-requests", Name = "Service Requests", RouteUrl = "service-requests", Icon = "circle", ParentScreenId = null, SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"ServiceRequestsComponent\"}" });
// The procurement Reports Hub takes Id 105. Its SequenceNumber of 15 is above every other module 9
// value, so it sorts last in the module. The next group, ESM, begins at Id 106.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 9, Code = "reports-hub", Name = "Reports Hub", RouteUrl = "reports-hub", Icon = "bar-chart-2", SequenceNumber = 15, RequiresAuth = true, JsonConfig = "{\"animation\":\"ProcReportsHubComponent\"}" });

// ESM
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "layout", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"EsmDashboardComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "land-listing", Name = "Land Listing", RouteUrl = "land-listing", Icon = "map", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"LandListingComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "dealers", Name = "Dealers", RouteUrl = "dealers", Icon = "briefcase", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"DealersComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "customers", Name = "Customers", RouteUrl = "customers", Icon = "users", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"CustomersComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "payment-plans", Name = "Payment Plans", RouteUrl = "payment-plans", Icon = "credit-card", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"PaymentPlansComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "bookings", Name = "Bookings", RouteUrl = "bookings", Icon = "dollar-sign", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"BookingsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "approvals", Name = "Approvals", RouteUrl = "approvals", Icon = "check-circle", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"ApprovalsComponent\"}" });
// This row repeats SequenceNumber 7 from the Approvals row just above it. Its Code is plotfiles
// while its RouteUrl is plot-files, so route and code are not derived from one another.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "plotfiles", Name = "PlotFiles", RouteUrl = "plot-files", Icon = "check-circle", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"PlotFilesComponent\"}" });
// From here the ESM codes switch to upper-case forms such as ESM_BLOCKS, while the animation
// values use lower-case hyphenated stems such as blocksComponent. Each string is stored exactly as
// written, and nothing here normalises case.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "ESM_BLOCKS", Name = "Blocks", RouteUrl = "blocks", Icon = "grid", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"blocksComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "ESM_BLOCK_STREETS", Name = "Block Streets", RouteUrl = "block-streets", Icon = "map-pin", SequenceNumber = 9, RequiresAuth = true, JsonConfig = "{\"animation\":\"block-streetsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "ESM_PLOT_SIZES", Name = "Plot Sizes", RouteUrl = "plot-sizes", Icon = "maximize-2", SequenceNumber = 10, RequiresAuth = true, JsonConfig = "{\"animation\":\"plot-sizesComponent\"}" });
// From this row onward, most ESM RouteUrl values carry an esm/ prefix, while the earlier ESM rows
// above use bare fragments. Route strings within one module are therefore not uniform in form.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "ESM_BASE_PRICE_RULES", Name = "Base Price Rules", RouteUrl = "esm/base-price-rules", Icon = "dollar-sign", SequenceNumber = 11, RequiresAuth = true, JsonConfig = "{\"animation\":\"base-price-rulesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "ESM_PREMIUM_RULES", Name = "Premium Rules", RouteUrl = "esm/premium-rules", Icon = "star", SequenceNumber = 12, RequiresAuth = true, JsonConfig = "{\"animation\":\"premium-rulesComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "ESM_MAPS", Name = "Maps", RouteUrl = "esm/maps", Icon = "map", SequenceNumber = 13, RequiresAuth = true, JsonConfig = "{\"animation\":\"mapsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "ESM_MAP_VERSIONS", Name = "Map Versions", RouteUrl = "esm/map-versions", Icon = "layers", SequenceNumber = 14, RequiresAuth = true, JsonConfig = "{\"animation\":\"map-versionsComponent\"}" });
// This is the last ESM row and takes Id 121. Its Code lacks the ESM_ prefix used by the rows just
// above it. The tenant group that follows starts at Id 122 under ModuleId 11.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 10, Code = "PLOT_FILE_USER_ALLOCATIONS", Name = "Allocations", RouteUrl = "esm/plot-file-user-allocations", Icon = "layers", SequenceNumber = 15, RequiresAuth = true, JsonConfig = "{\"animation\":\"plot-file-user-allocations-Component\"}"});
// Tenant Management
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "layers", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenDashboardComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "ten-list", Name = "Tenants List", RouteUrl = "ten-list", Icon = "layers", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenListComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "create-wizard", Name = "Create Wizard", RouteUrl = "create-wizard", Icon = "layers", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenCreateWizardComponent\"}" });
// Tenant Details pairs a :id RouteUrl with a path of view/:id in JsonConfig, matching the HRM
// detail rows.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "ten-details", Name = "Tenant Details", RouteUrl = "ten-details/:id", Icon = "layers", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenDetailsComponent\",\"path\":\"view/:id\"}" });
// Tenant Configurations also has :id in its RouteUrl but adds no path key, so rows with the same
// URL shape differ in their JsonConfig.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "ten-configurations", Name = "Tenant Configurations", RouteUrl = "ten-configurations/:id", Icon = "layers", SequenceNumber = 5, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenConfigurationsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "plans-subscription", Name = "Plans & Subscription Catalog", RouteUrl = "plans-subscription", Icon = "layers", SequenceNumber = 6, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenPlansSubscriptionComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "support-tools", Name = "Support Tools (Impersonation)", RouteUrl = "support-tools", Icon = "layers", SequenceNumber = 7, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenSupportToolsComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "modules-list", Name = "Modules List", RouteUrl = "modules-list", Icon = "layers", SequenceNumber = 8, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenModulesListComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "screens-list", Name = "Screens List", RouteUrl = "screens-list", Icon = "layers", SequenceNumber = 9, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenScreensListComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "audit-security", Name = "Audit & Security", RouteUrl = "audit-security", Icon = "layers", SequenceNumber = 10, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenAuditSecurityComponent\"}" });
// This is the last tenant row, with Id 132. The single Messaging row that follows takes Id 133 and
// is the only row whose RouteUrl is an empty string.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 11, Code = "reports", Name = "Reports Hub", RouteUrl = "reports", Icon = "layers", SequenceNumber = 11, RequiresAuth = true, JsonConfig = "{\"animation\":\"TenReportsComponent\"}" });

// Messaging
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 12, Code = "message-center", Name = "Message Center", RouteUrl = "", Icon = "message-square", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"msg\"}" });


// ServiceOpsPro/QuickServe
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 13, Code = "dashboard", Name = "Dashboard", RouteUrl = "dashboard", Icon = "layout", SequenceNumber = 1, RequiresAuth = true, JsonConfig = "{\"animation\":\"SosDashboardComponent\"}" });
// The ServiceOpsPro group under ModuleId 13 holds four rows, from Id 134 to Id 137. Its codes
// dashboard and customers also appear in other modules, and are told apart only by ModuleId.
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 13, Code = "queue", Name = "Queue", RouteUrl = "queue", Icon = "list", SequenceNumber = 2, RequiresAuth = true, JsonConfig = "{\"animation\":\"SosQueueComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 13, Code = "customers", Name = "Customers", RouteUrl = "customers", Icon = "users", SequenceNumber = 3, RequiresAuth = true, JsonConfig = "{\"animation\":\"SosCustomersComponent\"}" });
screens.Add(new ScreenSeedData { Id = id++, ModuleId = 13, Code = "dispatch-team", Name = "Dispatch Team", RouteUrl = "dispatch-team", Icon = "user-check", SequenceNumber = 4, RequiresAuth = true, JsonConfig = "{\"animation\":\"SosDispatchTeamComponent\"}" });
// By this point the counter holds 138, one past the last Id handed out. Only the list is returned;
// the counter itself goes out of scope.
return screens;
}
}

    /// <summary>
    /// A plain mutable record for one screen. Every property has a public setter, and the four
    /// strings Code, Name, RouteUrl and Icon start from a declared string default. GetScreens fills
    /// every property except ParentScreenId through object initializers.
    /// </summary>
    public class ScreenSeedData
    {
        /// <summary>
        /// Set from the running counter in GetScreens, so in the returned list each value is unique
        /// and the values run consecutively from 1.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// A plain integer with no link to any module object in this class. The list uses 1 to 13,
        /// one value per commented group, except that the Core HR and Time &amp; Attendance groups
        /// share 3.
        /// </summary>
        public int ModuleId { get; set; }
        /// <summary>
        /// Nullable, so it defaults to null. No row in the list sets it to anything but null, so
        /// every screen returned has no parent.
        /// </summary>
        public int? ParentScreenId { get; set; }
        /// <summary>
        /// Not unique across the list. Values repeat between modules, so it identifies a screen
        /// only together with ModuleId.
        /// </summary>
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// A route fragment stored exactly as written. It may contain a literal :id segment or an
        /// esm/ prefix, and it is empty for the Message Center row.
        /// </summary>
        public string RouteUrl { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
        /// <summary>
        /// Display order within a module. It is not unique: modules 3, 9 and 10 each contain
        /// repeated values, so ordering by it alone can leave ties.
        /// </summary>
        public int SequenceNumber { get; set; }
        /// <summary>
        /// A bool defaults to false. Every row in GetScreens sets it to true, so a new row that
        /// leaves it out would be the only one with false.
        /// </summary>
        public bool RequiresAuth { get; set; }
        /// <summary>
        /// A hand-escaped JSON object kept as text. Every row has an animation key, a few add path,
        /// and one adds roles. Nothing in this class parses or validates it.
        /// </summary>
        public string JsonConfig { get; set; } = string.Empty;
    }
}
