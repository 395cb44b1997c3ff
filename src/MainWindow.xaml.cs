using System;
using System.Collections.Generic;
using System.Management;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace DeleteUsers
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            LoadUserProfiles();
        }

        private void OpenWindowsAppsButton_Click(object sender, RoutedEventArgs e)
        {
            // Открытие окна для работы с WindowsApps
            new WindowsAppsWindow().ShowDialog();
        }

        private void LoadUserProfiles()
        {
            UserProfilesListBox.Items.Clear();

            try
            {
                string query = "SELECT * FROM Win32_UserProfile WHERE Special = FALSE"; // используем Win32_UserProfile для получения всех профилей
                using (var searcher = new ManagementObjectSearcher(query))
                {
                    foreach (ManagementObject profile in searcher.Get())
                    {
                        string localPath = profile["LocalPath"]?.ToString();
                        if (!string.IsNullOrEmpty(localPath))
                        {
                            string userName = localPath.Substring(localPath.LastIndexOf('\\') + 1);
                            UserProfilesListBox.Items.Add(userName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка загрузки: " + ex.Message);
            }
        }

        private async void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedProfiles = UserProfilesListBox.SelectedItems.Cast<string>().ToList();

            if (selectedProfiles.Count == 0)
            {
                MessageBox.Show("Выберите хотя бы 1 учетную запись.");
                return;
            }

            // Сброс ProgressBar и ProgressText перед удалением
            ProgressBar.Value = 0;
            ProgressBar.Maximum = selectedProfiles.Count;
            ProgressText.Text = "Прогресс: 0%";

            await Task.Run(() => DeleteUserProfiles(selectedProfiles));

            // После удаления перезагружаем список профилей
            Dispatcher.Invoke(() => LoadUserProfiles());
        }

        private void DeleteUserProfiles(List<string> profileNames)
        {
            for (int i = 0; i < profileNames.Count; i++)
            {
                var profileName = profileNames[i];

                try
                {
                    // Формируем запрос, чтобы найти профиль пользователя по LocalPath
                    string escapedName = profileName.Replace("[", "[[]").Replace("\\", "\\\\").Replace("'", "\\'");
                    string query = $"SELECT * FROM Win32_UserProfile WHERE LocalPath LIKE '%{escapedName}'";

                    using (var searcher = new ManagementObjectSearcher(query))
                    {
                        foreach (ManagementObject profile in searcher.Get())
                        {
                            string localPath = profile["LocalPath"]?.ToString();
                            if (!string.IsNullOrEmpty(localPath) && localPath.EndsWith("\\" + profileName, StringComparison.OrdinalIgnoreCase))
                            {
                                // Удаляем профиль пользователя
                                profile.Delete();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Dispatcher.Invoke(() => MessageBox.Show($"Ошибка при удалении профиля {profileName}: {ex.Message}"));
                }

                // Обновляем ProgressBar и ProgressText
                Dispatcher.Invoke(() =>
                {
                    ProgressBar.Value++;
                    ProgressText.Text = $"Прогресс: {(int)((ProgressBar.Value / ProgressBar.Maximum) * 100)}%";
                });
            }
        }

    }
}
