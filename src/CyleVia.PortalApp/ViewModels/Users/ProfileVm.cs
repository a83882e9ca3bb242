/*
 * Backs the user's profile editing screen. After construction, InitializeAsync loads the current
 * user through IUserService into the bound fields and the title picker, and only then attaches
 * validation rules. The Save command validates contact name, email, company name and title, builds
 * a SetUserInput with nulls replaced by empty strings, sends it, and on success shows the server's
 * message and navigates back. Load exceptions are reported through SendSentryException and not
 * rethrown, so initialization still continues to AddValidations. Column width is computed once
 * from the main display at construction.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VControl.Controls.Validations;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Users;
public partial class ProfileVm : ViewModelBase
{

	#region properties
	private readonly ISettingService _settingService;
	private readonly IIdentityService _identityService;
	private readonly IAppEnvironmentService _appEnvironmentService;

	private readonly IUserService _iuserService;

	[ObservableProperty]
	private bool _isValid;
	[ObservableProperty]
	private ObservableCollection<ValidatableObject<PickerM>> _genderPicker = new();

	[ObservableProperty]
	private ValidatableObject<PickerM> _genderSelected = new();

	[ObservableProperty]
	private string _mobile;

	[ObservableProperty]
	private string _tel;

	[ObservableProperty]
	private string _fax;

	[ObservableProperty]
	private ValidatableObject<string> _email = new();

	[ObservableProperty]
	private ValidatableObject<string> _contactName = new();

	[ObservableProperty]
	private ValidatableObject<string> _secondaryEmail = new();

	[ObservableProperty]
	private ValidatableObject<string> _companyName = new();

	[ObservableProperty]
	private string _companyWebsite;

	/// <summary>
	/// Screen width in device-independent units, set once in the constructor.
	/// </summary>
	public double Width;
	[ObservableProperty] private string _colWidth;
	#endregion properties

	#region public methods
	public ProfileVm(
		IAppEnvironmentService appEnvironmentService,
		INavigationService navigationService,
		ISettingService settingService,
		IIdentityService identityService,
		IUserService iuserService
		) : base(navigationService, settingService, identityService, true)
	{

		_appEnvironmentService = appEnvironmentService;
		_settingService = settingService;
		_identityService = identityService;

		_iuserService = iuserService;

        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
        // Pixels divided by density; for example, 1080 px at density 2.625 gives about 411.4, so
        // ColWidth becomes "361" after subtracting 50 and rounding.
        Width = mainDisplayInfo.Width / mainDisplayInfo.Density;
        ColWidth = Convert.ToInt32(Width - 50).ToString();
    }

	public override async Task InitializeAsync()
	{
		// Rules are added after the data is loaded, so filling the fields during loading happens
		// with no rules attached.
		await LoadAsync();
		AddValidations();
	}

	private async Task LoadAsync()
	{
		try
		{
			var result = await _iuserService.GetUser();
			if (!result.Ok)
			{
				// Failures whose ErrorLevel is None end silently with no alert.
				if (result.ErrorLevel == ErrorLevel.None)
					return;
				await AlertErrorAsync(result.Msg);
				return;
			}
			if (result == null || result.Data == null)
			{
				await AlertErrorAsync("Data is empty");
				return;
			}
			// Values go into the Value of each ValidatableObject rather than replacing the
			// objects, so the rules added later stay on the instances the view is bound to.
			ContactName.Value = result.Data.ContactName;
			Email.Value = result.Data.Email;
			SecondaryEmail.Value = result.Data.SecondaryEmail;
			Mobile = result.Data.Mobile;
			Tel = result.Data.Tel;
			Fax = result.Data.Fax;
			CompanyWebsite = result.Data.Website;
			if (result.Data.Company != null)
			{
				CompanyName.Value = result.Data.Company.CompanyName;
			}
			// The gender is matched against picker Ids as a string; for example, 2 becomes "2" and
			// selects "Mr.".
			LoadGenderPicker(result.Data.Gender.ToString());
		}
		catch (Exception e)
		{
			// The exception is swallowed after reporting, so InitializeAsync still goes on to
			// AddValidations.
			e.SendSentryException();
		}
	}
	private void LoadGenderPicker(string gender)
	{
		// The entry with the empty Id is the "-NULL-" placeholder, used when the stored gender
		// matches no other entry.
		var lstGender = new List<ValidatableObject<PickerM>>
			{
				new ValidatableObject<PickerM> { Value = new PickerM { Id = "", Value = "-NULL-" } },
				new ValidatableObject<PickerM> { Value = new PickerM { Id = "2", Value = "Mr." } },
				new ValidatableObject<PickerM> { Value = new PickerM { Id = "1", Value = "Ms." } },
				new ValidatableObject<PickerM> { Value = new PickerM { Id = "3", Value = "Mrs." } },
				new ValidatableObject<PickerM> { Value = new PickerM { Id = "4", Value = "Miss." } }
			};

		GenderPicker = new ObservableCollection<ValidatableObject<PickerM>>(lstGender);
		// The picker collection is rebuilt on each load, so GenderSelected must be taken from the
		// new collection to match one of its items by reference.
		var genderSelected = GenderPicker.FirstOrDefault(s => s.Value.Id == gender);
		if (genderSelected != null)
		{
			GenderSelected = genderSelected;
		}
		else
		{
			var genderDefault = GenderPicker.FirstOrDefault(s => s.Value.Id == "");
			if (genderDefault != null)
			{
				GenderSelected = genderDefault;
			}
		}
	}

	[RelayCommand]
	private async Task Save()
	{

		Validate();

		if (!IsValid)
			return;

		await IsBusyFor(async () =>
		{
			await Task.Delay(10);
			// -1 is sent when nothing is selected or the selected Id fails
			// ValidataionHelper.IsInt; the Convert call is reached only after that check.
			var sex = GenderSelected.Value != null && ValidataionHelper.IsInt(GenderSelected.Value.Id)
				? Convert.ToInt32(GenderSelected.Value.Id) : -1;
			var request = new SetUserInput
			{
				ContactName = ContactName.Value ?? "",
				Gender = sex,
				Email = Email.Value ?? "",
				SecondaryEmail = SecondaryEmail.Value ?? "",
				Mobile = Mobile ?? "",
				CompanyName = CompanyName.Value ?? "",
				Tel = Tel ?? "",
				Fax = Fax ?? "",
				Website = CompanyWebsite ?? "",
			};
			var result = await _iuserService.SetUser(request, CancellationTokenSource.Token);
			if (result.Ok)
			{
				await Shell.Current.DisplayAlert("", result.Msg, "ok");
				// ".." navigates back one level after the user dismisses the alert.
				await Shell.Current.GoToAsync("..");
			}
			else
			{
				if (!result.Ok && result.ErrorLevel == ErrorLevel.None)
					return;

				if (!string.IsNullOrWhiteSpace(result.Msg))
				{
					await AlertErrorAsync(result.Msg);
				}
				else
				{
					// Fallback text for when the server reports a failure with a blank message.
					await AlertErrorAsync("Save failed.");
				}
			}
		});

	}

	[RelayCommand]
	private void ValidateGenderSelected()
	{
		// The "-NULL-" placeholder has an empty Id, so selecting it fails with "Title is
		// required.". Validate() does not call this command; it calls GenderSelected.Validate()
		// instead.
		if (GenderSelected.Value != null && !string.IsNullOrEmpty(GenderSelected.Value.Id))
		{
			GenderSelected.IsValid = true;
		}
		else
		{
			GenderSelected.IsValid = false;
			GenderSelected.Errors = new List<string> { "Title is required." };
		}
	}

	private void Validate()
	{
		// Because of &&, the checks stop at the first field that fails, so the later fields are
		// not validated and show no errors in that pass. SecondaryEmail is not part of this check.
		IsValid = ContactName.Validate()
					 && Email.Validate()
					 && CompanyName.Validate()
					 && GenderSelected.Validate();
	}
	#endregion public methods

	#region private methods
	private void AddValidations()
	{
			ContactName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Contact Name is required." });
			// IsEmailRule is the only rule on both email fields.
			Email.Validations.Add(new IsEmailRule<string> { ValidationMessage = "Email is invalid." });
			SecondaryEmail.Validations.Add(new IsEmailRule<string> { ValidationMessage = "Email is invalid." });
			CompanyName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Company Name is required." });
	}
	#endregion private methods


}
